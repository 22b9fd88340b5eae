/*
 * Keeps the shared ActiveTamagotchiVisual parented under whichever position object was enabled
 * most recently, and shifts that position by a per-tamagotchi offset. Each instance adds itself to
 * a static list in Awake and removes itself in OnDestroy. OnEnable reparents and resets the
 * visual, deactivates every other registered position, optionally resets the animator, and then
 * applies the offset. The offset is applied again after each evolution event, because the active
 * tamagotchi's ID may have changed. Walking control is passed on to an ActiveTamagotchiPath found
 * on this object or one of its parents.
 */
using Pelsara.MTF.Tools;
using System.Collections.Generic;
using UnityEngine;

using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.General;
using Pelsara.Framework.Services;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.Framework.Enums;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	[DependsOn(typeof(ActiveTamagotchi))]
	public class ActiveTamagotchiPosition : MonoBehaviour
	{
		public ActiveTamagotchiVisual Visual { get { return ActiveTamagotchiVisual.Instance; } }

		/// <summary>
		/// Shared by all instances and scanned by CurrentActive and OnEnable, so OnDestroy must
		/// remove each entry.
		/// </summary>
		private static readonly List<ActiveTamagotchiPosition> allActiveTamagotchiPositions = new List<ActiveTamagotchiPosition>();

		[SerializeField]
		private bool resetAnimationOnEnable = true;

		[System.Serializable]
		class TamagotchiSpecificSetting
		{
			[SerializeField]
			public TamagotchiID tamagotchi;
			
			[SerializeField]
			public Vector3 positionOffset;
		}

		[SerializeField]
		private List<TamagotchiSpecificSetting> tamagotchiSpecificSettings = new List<TamagotchiSpecificSetting>();
		
		private bool initializedOriginalPosition;
		/// <summary>
		/// Captured the first time an offset is applied. Later offsets are added to this value
		/// rather than to the already shifted position, so repeated calls do not add up.
		/// </summary>
		private Vector3 originalPosition;

		private GameObject previewInstance;

		public static ActiveTamagotchiPosition CurrentActive
		{
			get
			{
				// Returns the first registered position that is active in the hierarchy, in
				// registration order, or null if none is active.
				for (int i = 0; i < allActiveTamagotchiPositions.Count; i++)
				{
					var tamagotchiPosition = allActiveTamagotchiPositions[i];
					if (tamagotchiPosition.gameObject.activeInHierarchy) return tamagotchiPosition;
				}
				return null;
			}
		}

		void Awake()
		{
			allActiveTamagotchiPositions.Add(this);
			Pelsara.MTF.Events.Game.Evolution.OnEvolved += OnEvolved;
		}

		private void OnEvolved(TamagotchiID from, TamagotchiID to)
		{
			UpdatePositionOffset();
		}

		void OnEnable()
		{
			//Prevent NullRef.
			if (ActiveTamagotchiVisual.Instance == null) return;

			ActiveTamagotchiVisual.Instance.transform.SetParent(this.transform, false);
			ActiveTamagotchiVisual.Instance.ResetTransform();
			ActiveTamagotchiVisual.Instance.gameObject.SetActive(true);
			
			//Disable every other active tamagotchi position, because only on active tamagotchi position can at a time be active.
			for (int i = 0; i < allActiveTamagotchiPositions.Count; i++)
			{
				var otherActiveTamagotchiPosition = allActiveTamagotchiPositions[i];
				// Deactivated positions stay in the list until they are destroyed.
				if (otherActiveTamagotchiPosition != this) otherActiveTamagotchiPosition.gameObject.SetActive(false);
			}			
			
			if(resetAnimationOnEnable) ActiveTamagotchiVisual.Instance.ResetAnimator();

			UpdatePositionOffset();
		}

		public void UpdatePositionOffset()
		{
			if (!initializedOriginalPosition)
			{
				originalPosition = this.transform.localPosition;
				initializedOriginalPosition = true;
			}

			var tamagotchiSpecificSetting = GetTamagotchiSpecificSetting(ActiveTamagotchi.Instance.TamagotchiID);
			var originalOffset = Vector3.zero;
			if (tamagotchiSpecificSetting != null)
			{
				originalOffset = tamagotchiSpecificSetting.positionOffset;
			}

			// For example, an original position of (0,1,0) with an offset of (0.5,0,0) gives
			// (0.5,1,0). With no matching setting, the position goes back to (0,1,0).
			this.transform.localPosition = originalPosition + originalOffset;
		}

		TamagotchiSpecificSetting GetTamagotchiSpecificSetting(TamagotchiID instanceTamagotchiID)
		{
			for (int i = 0; i < tamagotchiSpecificSettings.Count; i++)
			{
				var tamagotchiSpecificSetting = tamagotchiSpecificSettings[i];
				// If the same tamagotchi is listed twice, the first entry is the one used.
				if (tamagotchiSpecificSetting.tamagotchi == instanceTamagotchiID) return tamagotchiSpecificSetting;
			}
			return null;
		}

		public void SetAllowWalking(bool allowed)
		{
			var tamagotchiPath = this.gameObject.GetComponentInParent<ActiveTamagotchiPath>();
			if (tamagotchiPath == null)
			{
				Debug.LogError("Cannot Set Allow Walking because active tamagotchi is not on a path");
				return;
			}
			tamagotchiPath.SetAllowWalking(allowed);
		}

		protected void OnDestroy()
		{
			Pelsara.MTF.Events.Game.Evolution.OnEvolved -= OnEvolved;
			allActiveTamagotchiPositions.Remove(this);
		}

		void OnDrawGizmos()
		{
			//Only draw if services is ready. Drawing the gizmo early after starting play, or before entering play, will crash
			if (!Services.References.ActiveTamagotchi.IsReady) return;

			GameObject tamagotchiPrefab;

			// Outside play mode there is no active tamagotchi instance, so the gizmo previews
			// Mametchi's prefab instead.
			if (!Application.isPlaying)
			{
				tamagotchiPrefab = CostumeItem.None.GetPrefab(TamagotchiID.Mametchi);
			}
			else
			{
				tamagotchiPrefab = CostumeItem.None.GetPrefab(ActiveTamagotchi.Instance.TamagotchiID);
			}
			if (tamagotchiPrefab == null) return; //Unlockable not unlocked yet.

			GizmoUtility.DrawPrefab(this.transform, tamagotchiPrefab, Color.yellow);
		}
	}
}
