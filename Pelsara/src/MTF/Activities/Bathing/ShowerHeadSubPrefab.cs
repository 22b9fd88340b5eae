/*
 * Specializes the generic SubPrefab base for ShowerHead, adding no members of its own.
 */
using Pelsara.Framework.SubPrefab;

namespace Pelsara.MTF.Activities.Bathing
{
	public class ShowerHeadSubPrefab : SubPrefab<ShowerHead>
	{}
}
