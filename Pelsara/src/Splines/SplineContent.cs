/*
 * Abstract MonoBehaviour base through which subclasses supply ISplineContent's UpdateContent.
 */
using UnityEngine;

namespace Pelsara.Splines
{
	public abstract class SplineContent : MonoBehaviour, ISplineContent
	{
		public abstract void UpdateContent();
	}
}
