using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.Visuals
{
	/// <summary>
	/// A one-shot effect asset: its prefab is spawned on a target, played, and removed once it has
	/// finished.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/VisualEffect", fileName = "VisualEffect")]
	public class VisualEffect : ScriptableObject
	{
		[SerializeField]
		private GameObject prefab;

		/// <summary>
		/// Seconds the spawned effect lives when it has no particle controller to time it.
		/// </summary>
		[SerializeField]
		private float lifetime = 1f;

		private static VisualEffect poof;
		public static VisualEffect Poof
		{
			get
			{
				if (poof == null) poof = Resources.Load<VisualEffect>("VisualEffects/Poof");
				return poof;
			}
		}

		/// <summary>
		/// Spawns the effect as a child of the target at the given local offset; the instance
		/// destroys itself when done.
		/// </summary>
		public GameObject SpawnOn(Transform target, Vector3 localOffset = default)
		{
			if (prefab == null)
			{
				Debug.LogWarning("VisualEffect has no prefab", this);
				return null;
			}

			GameObject instance = Instantiate(prefab, target);
			instance.transform.localPosition = localOffset;

			float duration = lifetime;
			ParticleSystemController particles = instance.GetComponentInChildren<ParticleSystemController>(true);
			if (particles != null)
			{
				particles.Play();
				duration = Mathf.Max(duration, particles.Duration);
			}

			Destroy(instance, duration);
			return instance;
		}
	}
}
