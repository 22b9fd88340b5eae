/*
 * Hides configured transforms while specific windows hold focus. On each focus change to a window,
 * it first re-activates what it hid before. It then finds the first setting whose window ID
 * matches and deactivates that setting's transforms, remembering them in alteredObjects. The focus
 * subscription lives only between OnEnable and OnDisable.
 */
using Pelsara.Framework.Services;
using Pelsara.Framework.SubPrefab.SoftReferences;
using Pelsara.Framework.UserInterface;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	public class HideTamagotchiMeshInWindow : MonoBehaviour
	{
		[SerializeField]
		private HideInWindowSetting[] hideInWindowSettings;

		private List<GameObject> alteredObjects = new List<GameObject>();

		private void OnEnable()
		{
			Services.WindowService.OnFocusWindowChangedEvent += OnFocusWindowChanged;
		}

		private void OnFocusWindowChanged(Window from, Window to)
		{
			// A focus change to no window leaves the current hidden state as it is.
			if (to == null)
			{
				return;
			}

			RestorePreviousObjectsState();

			HideInWindowSetting hideInWindowSettings = GetHideInWindowSettingsForWindow(to);
			if (hideInWindowSettings == null)
			{
				return;
			}

			foreach (var transformSoftReference in hideInWindowSettings.TransformsToHide)
			{
				GameObject objectToDisable = transformSoftReference.Value.gameObject;
				// Objects already inactive are skipped and not recorded, so restoring never
				// activates something this component didn't hide.
				if (objectToDisable.activeInHierarchy == false)
				{
					continue;
				}

				alteredObjects.Add(objectToDisable);
				objectToDisable.SetActive(false);
			}
		}

		private HideInWindowSetting GetHideInWindowSettingsForWindow(Window window)
		{
			for (int i = 0; i < hideInWindowSettings.Length; i++)
			{
				var setting = hideInWindowSettings[i];
				if (window.ID == setting.WindowID)
				{
					return setting;
				}
			}
			return null;
		}

		private void RestorePreviousObjectsState()
		{
			for (int i = 0; i < alteredObjects.Count; i++)
			{
				alteredObjects[i].SetActive(true);
			}
			alteredObjects.Clear();
		}

		private void OnDisable()
		{
			Services.WindowService.OnFocusWindowChangedEvent -= OnFocusWindowChanged;
		}

		[Serializable]
		private class HideInWindowSetting
		{
			[SerializeField]
			[WindowIDEditorOptions(CanShowAsReference = false)]
			private WindowID windowID;
			[SerializeField]
			private TransformSoftReference[] transformsToHide;

			public WindowID WindowID => windowID;
			public TransformSoftReference[] TransformsToHide => transformsToHide;
		}
	}
}
