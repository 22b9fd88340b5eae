/*
 * Lets a window switch off parts of the shared active tamagotchi visual while it is shown, and
 * switch them back on when it is hidden. OnWindowShow and OnWindowHide test the same four
 * inspector flags, so whatever one of them turns off, the other turns back on.
 */
using Pelsara.Framework.Attributes;
using Pelsara.Framework.UserInterface;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	[RequireComponent(typeof(Window))]
	public class ActiveTamagotchiSettingsInWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
	{
		[SerializeField]
		private bool disableActiveTamagotchi = false;
		[SerializeField]
		[HideIf(nameof(disableActiveTamagotchi), true)]
		private bool disableTelegraphing = false;
		[SerializeField]
		[HideIf(nameof(disableActiveTamagotchi), true)]
		private bool disableAudio = false;
		[SerializeField]
		[HideIf(nameof(disableActiveTamagotchi), true)]
		private bool disableInteracting = false;

		void IOnWindowShow.OnWindowShow()
		{
			// Deactivating the whole object makes the finer flags irrelevant. Both callbacks
			// return early here, and the inspector hides those flags while this one is set.
			if (disableActiveTamagotchi)
			{
				ActiveTamagotchiVisual.Instance.gameObject.SetActive(false);
				return;
			}

			if (disableTelegraphing)
			{
				ActiveTamagotchiVisual.Instance.SetUpdateTelegraphing(false);
				// The animator is reset only on show. Hide just re-enables telegraph updates, and
				// the periodic telegraph check sets the parameters again.
				ActiveTamagotchiVisual.Instance.ResetAnimator();
			}

			if (disableAudio)
			{
				ActiveTamagotchiVisual.Instance.SetAllowAudio(false);
			}

			if (disableInteracting)
			{
				ActiveTamagotchiVisual.Instance.SetAllowInteracting(false);
			}
		}

		void IOnWindowHide.OnWindowHide()
		{
			if (disableActiveTamagotchi)
			{
				ActiveTamagotchiVisual.Instance.gameObject.SetActive(true);
				return;
			}

			if (disableTelegraphing)
			{
				ActiveTamagotchiVisual.Instance.SetUpdateTelegraphing(true);
			}

			if (disableAudio)
			{
				ActiveTamagotchiVisual.Instance.SetAllowAudio(true);
			}

			if (disableInteracting)
			{
				ActiveTamagotchiVisual.Instance.SetAllowInteracting(true);
			}
		}
	}
}
