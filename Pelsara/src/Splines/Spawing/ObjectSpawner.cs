/*
 * Keeps a pool of clones of a template object placed along a SplineRange, either a fixed count or
 * a fixed spacing apart. While enabled, it listens to the static range-change event and rebuilds
 * when its own range changes. Clones are reused by index, missing ones are instantiated, and
 * surplus ones are destroyed, in edit mode as well.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.Splines.Spawing
{
	[ExecuteInEditMode]
	public class ObjectSpawner : MonoBehaviour, ISplineContent
	{
		[SerializeField]
		private SplineRange range;

		[SerializeField]
		private SpawnType spawnType;

		[SerializeField]
		private Vector3 offset;

		[SerializeField]
		private GameObject template;

		/// <summary>
		/// Read as a count, truncated to int, or as a spacing, depending on spawnType.
		/// </summary>
		[SerializeField]
		private float spawnValue = 1;

		[SerializeField]
		private List<GameObject> instances = new List<GameObject>();

		public SplineRange Range
		{
			get
			{
				return this.range;
			}
			set
			{
				this.range = value;
			}
		}

		private void OnEnable()
		{
			SplineRange.OnSplineRangeChanged += OnSplineRangeChanged;

			if (template != null)
			{
				// The template is hidden so only the clones show; each clone is activated when
				// placed.
				template.SetActive(false);
			}
		}

		private void OnDisable()
		{
			SplineRange.OnSplineRangeChanged -= OnSplineRangeChanged;
		}

		private void OnSplineRangeChanged(SplineRange splineRange)
		{
			// The event is static, so every spawner hears every range; this reference check
			// filters it.
			if (range == splineRange)
			{
				UpdateContent();
			}
		}

		private bool CanUpdateContent()
		{
			return template != null && range != null;
		}

		public void UpdateContent()
		{
			if (!CanUpdateContent())
			{
				return;
			}

			SplinePoint[] points;

			if (spawnType == SpawnType.SpawnBasedOnCount)
			{
				points = range.GetPositionsBasedOnCount((int)spawnValue);
			}
			else
			{
				points = range.GetPositionsBasedOnDistance(spawnValue);
			}

			SpawnObjects(points);
		}

		private void SpawnObjects(SplinePoint[] positions)
		{
			for (int i = 0; i < positions.Length; i++)
			{
				SpawnObject(i, positions[i]);
			}

			if (instances.Count > positions.Length)
			{
				// Indices above fromIndex are removed. For example, 5 instances and 3 positions
				// give fromIndex 2, so indices 4 and 3 are destroyed.
				DestroySurplusObjects(positions.Length - 1);
			}
		}

		private void SpawnObject(int index, SplinePoint point)
		{
			GameObject instance;

			if (instances.Count <= index)
			{
				instance = Instantiate(template, transform);
				instances.Add(instance);
			}
			else
			{
				instance = instances[index];
			}

			// The offset is applied in the point's frame, and the result is treated as local to
			// this spawner's transform.
			instance.transform.localPosition = point.LocalToWorld(offset);
			instance.transform.localScale = point.scale;
			instance.SetActive(true);
		}

		private void DestroySurplusObjects(int fromIndex)
		{
			for (int i = instances.Count - 1; i > fromIndex; i--)
			{
				// DestroyImmediate is used because Destroy is not allowed outside play mode.
				DestroyImmediate(instances[i]);
				instances.RemoveAt(i);
			}
		}

		public enum SpawnType
		{
			SpawnBasedOnDistance,
			SpawnBasedOnCount
		}
	}
}
