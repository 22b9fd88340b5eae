/*
 * A speech dialog with a speaker sprite and text that can sit at one of several anchors. Show
 * fills and opens the window when it isn't shown. If it is shown, a routine closes it, waits for
 * it to be hidden and calls Show again; IsOpening reports whether that routine is running. Hide
 * plays the close sound, cancels any pending reopen and closes the window.
 */
using System.Collections;
using Pelsara.Framework.Attributes;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.Localizations;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Onboarding
{
	public class SpeechDialogOverlay : SingletonWindow<SpeechDialogOverlay>
	{
		[SerializeField]
		private StyledText bubbleText;

		[SerializeField]
		private Image speakerImage;

		[SerializeField]
		private RectTransform mametchiAndBubbleTransform;

		[SerializeField]
		[EnumAsIndex(typeof(SpeechDialogImage))]
		private Sprite[] sprites;

		[SerializeField]
		[EnumAsIndex(typeof(SpeechDialogLocation))]
		private RectTransform[] locationTransforms;

		[SerializeField]
		private WaitForTapBehaviour waitForTapBehaviour;

		[SerializeField]
		private AudioKeyReference openAudio;

		[SerializeField]
		private AudioKeyReference closeAudio;

		private Routine openRoutine;

		public bool IsOpening => openRoutine != null && openRoutine.Running;

		public void Show(string text, SpeechDialogLocation location, SpeechDialogImage speechDialogImage = SpeechDialogImage.Smile)
		{
			if (Window.State != WindowState.Shown)
			{
				bubbleText.Text = text;
				// sprites and locationTransforms are indexed by enum value, so each array needs an
				// entry at every value that is passed in.
				speakerImage.sprite = sprites[(int)speechDialogImage];
				UpdateLocation(location);
				Window.Open();
				openAudio.Play(this);
			}
			else
			{
				openRoutine = Routine.Start(OpenEnumerator(text, location, speechDialogImage));
			}
		}

		private void UpdateLocation(SpeechDialogLocation location)
		{
			// Reparenting with worldPositionStays false keeps the group's local layout, so the
			// group moves to the anchor's position.
			mametchiAndBubbleTransform.SetParent(locationTransforms[(int)location], worldPositionStays: false);
		}

		public void Show(LocalizationKey localizationKey, SpeechDialogLocation location, SpeechDialogImage speechDialogImage)
		{
			Show(localizationKey.Localized, location, speechDialogImage);
		}

		private IEnumerator OpenEnumerator(string text, SpeechDialogLocation location, SpeechDialogImage speechDialogImage)
		{
			yield return Window.Close().WaitForHidden();
			Show(text, location, speechDialogImage);
		}

		public void Hide()
		{
			closeAudio.Play(this);
			if (openRoutine != null)
			{
				openRoutine.Stop();
				openRoutine = null;
			}
			Window.Close();
		}

		public IEnumerator WaitForTap()
		{
			yield return waitForTapBehaviour.WaitForTap();
		}
	}
}
