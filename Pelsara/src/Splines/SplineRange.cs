using System;
using UnityEngine;

namespace Pelsara.Splines
{
	/// <summary>
	/// The part of a spline between the distances Min and Max. Content built over it listens to
	/// OnSplineRangeChanged, which is raised when the range or its spline changes.
	/// </summary>
	[ExecuteInEditMode]
	public class SplineRange : MonoBehaviour
	{
		public static event Action<SplineRange> OnSplineRangeChanged = delegate { };

		[SerializeField]
		private Spline spline;

		[SerializeField]
		private float min;

		[SerializeField]
		private float max = 1;

		public Spline Spline
		{
			get { return spline; }
			set { spline = value; OnSplineRangeChanged(this); }
		}

		public float Min
		{
			get { return min; }
			set { min = value; OnSplineRangeChanged(this); }
		}

		public float Max
		{
			get { return max; }
			set { max = value; OnSplineRangeChanged(this); }
		}

		public float Range
		{
			get { return max - min; }
		}

		private void OnEnable()
		{
			Spline.OnSplineChanged += OnSplineChanged;
		}

		private void OnDisable()
		{
			Spline.OnSplineChanged -= OnSplineChanged;
		}

		private void OnSplineChanged(Spline changed)
		{
			if (changed == spline)
			{
				OnSplineRangeChanged(this);
			}
		}

		/// <summary>
		/// count points spread evenly from Min to Max, both ends included. A single point sits at
		/// Min.
		/// </summary>
		public SplinePoint[] GetPositionsBasedOnCount(int count)
		{
			return GetPositions(count, count > 1 ? Range / (count - 1) : 0);
		}

		/// <summary>
		/// A point every spacing units from Min, up to Max: a range of 10 with spacing 2.5 gives 5
		/// points.
		/// </summary>
		public SplinePoint[] GetPositionsBasedOnDistance(float spacing)
		{
			return GetPositions(spacing > 0 ? Mathf.FloorToInt(Range / spacing + 0.0001f) + 1 : 1, spacing);
		}

		private SplinePoint[] GetPositions(int count, float step)
		{
			SplinePoint[] points = new SplinePoint[Mathf.Max(count, 0)];

			for (int i = 0; i < points.Length; i++)
			{
				points[i] = spline.GetDPoint(min + step * i);
			}

			return points;
		}
	}
}
