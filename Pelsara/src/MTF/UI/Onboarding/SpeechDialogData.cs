/*
 * A scene-object trigger for the speech dialog. It deactivates itself on Awake. Each enable then
 * shows its localized text with the chosen image and screen location, which is Bottom unless set.
 * Each disable hides the dialog if the overlay still exists.
 */
using Pelsara.Localizations;
using Pelsara.MTF.General;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
	public class SpeechDialogData : MonoBehaviour
	{
		[SerializeField]
		[LocalizationKey]
		private string textKey;

		[SerializeField]
		private SpeechDialogImage dialogImage;

		[SerializeField]
		private SpeechDialogLocation location = SpeechDialogLocation.Bottom;

		private void Awake()
		{
			base.gameObject.SetActive(false);
		}

		private void OnEnable()
		{
			SingletonBehaviour<SpeechDialogOverlay>.Instance.Show(Localization.Localize(textKey), location, dialogImage);
		}

		private void OnDisable()
		{
			if (SingletonBehaviour<SpeechDialogOverlay>.Instance != null)
			{
				SingletonBehaviour<SpeechDialogOverlay>.Instance.Hide();
			}
		}

		private void OnValidate()
		{
			ValidationUtility.ValidateLocalizationKey(textKey, this);
		}
	}
}
