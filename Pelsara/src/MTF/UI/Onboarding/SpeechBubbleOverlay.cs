/*
 * A speech bubble that floats above the tamagotchi, with FloatingOverlay handling placement. Show
 * fills and opens the window when it isn't already shown. If it is shown, a routine closes it,
 * waits until it is hidden and shows it again with the new text. Hide cancels that pending reopen
 * and resets the eyes if this bubble focused them.
 */
using System.Collections;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Pelsara.Localizations;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.UI.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Onboarding
{
	public class SpeechBubbleOverlay : FloatingOverlay<SpeechBubbleOverlay>
	{
		[SerializeField]
		private StyledText bubbleText;

		[SerializeField]
		private WaitForTapBehaviour waitForTapBehaviour;

		[SerializeField]
		private AudioKeyReference openAudio;

		[SerializeField]
		private AudioKeyReference closeAudio;

		private Routine openRoutine;

		private bool focusEyes;

		public void Show(string text, bool focusEyes = true)
		{
			// Any state other than Shown, including a transition in progress, takes the direct
			// path and replaces the text immediately.
			if (Window.State != Pelsara.Framework.UserInterface.WindowState.Shown)
			{
				bubbleText.Text = text;
				Window.Open();
				this.focusEyes = focusEyes;
				if (focusEyes)
				{
					OriginTamagotchiBehaviour.FocusEyesOnCamera(TrackingOptions.UseHead);
				}
				openAudio.Play(this);
			}
			else
			{
				openRoutine = Routine.Start(OpenEnumerator(text));
			}
		}

		private IEnumerator OpenEnumerator(string text)
		{
			yield return Window.Close().WaitForHidden();
			Show(text, true);
		}

		public void Hide()
		{
			closeAudio.Play(this);
			if (focusEyes)
			{
				OriginTamagotchiBehaviour.ResetEyes();
			}
			if (openRoutine != null)
			{
				openRoutine.Stop();
				openRoutine = null;
			}
			Window.Close();
		}

		public void Show(LocalizationKey localizationKey, bool focusEyes = true)
		{
			Show(localizationKey.Localized, focusEyes);
		}

		public IEnumerator WaitForTap()
		{
			yield return waitForTapBehaviour.WaitForTap();
		}
	}
}
