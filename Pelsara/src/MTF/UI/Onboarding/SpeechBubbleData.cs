/*
 * Lets a scene object drive the speech bubble. It deactivates itself on Awake. Each later enable
 * shows its localized text on the bubble overlay without eye focus, and each disable hides the
 * bubble if the overlay still exists.
 */
using Pelsara.Localizations;
using Pelsara.MTF.General;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
	public class SpeechBubbleData : MonoBehaviour
	{
		[SerializeField]
		[LocalizationKey]
		private string textKey;

		private void Awake()
		{
			base.gameObject.SetActive(false);
		}

		private void OnEnable()
		{
			SingletonBehaviour<SpeechBubbleOverlay>.Instance.Show(Localization.Localize(textKey), false);
		}

		private void OnDisable()
		{
			if (SingletonBehaviour<SpeechBubbleOverlay>.Instance != null)
			{
				SingletonBehaviour<SpeechBubbleOverlay>.Instance.Hide();
			}
		}

		private void OnValidate()
		{
			ValidationUtility.ValidateLocalizationKey(textKey, this);
		}
	}
}
