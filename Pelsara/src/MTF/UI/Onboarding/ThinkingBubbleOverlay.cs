/*
 * A thought bubble that floats above the tamagotchi, made of a row of small bubble images and a
 * main image. Show builds a single DOTween sequence. If bubbles are still visible, it first hides
 * them and swaps the picture mid-sequence. It then grows the bubbles in, waits for the given
 * duration, shrinks them out, drops the click action and closes the window. A tap runs the stored
 * action after a short tapped animation, or plays an untappable animation when there is no action.
 */
using System;
using DG.Tweening;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.UI.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelsara.MTF.UI.Onboarding
{
	[RequireComponent(typeof(Window))]
	public class ThinkingBubbleOverlay : FloatingOverlay<ThinkingBubbleOverlay>
	{
		private const string TAPPED_ANIMATION = "ThoughtBubble_Tapped";

		private const string UNTAPPABLE_ANIMATION = "ThoughtBubble_Untappable";

		[SerializeField]
		private Image[] bubbles;

		[SerializeField]
		private RawImageOrImage image;

		[SerializeField]
		private Button thinkingButton;

		[SerializeField]
		private UnityEngine.Animation animation;

		private Sequence showSequence;

		private Action onClickAction;

		private bool fixXToZero;

		private bool isHiding;

		protected override bool FixXToZero => fixXToZero;

		protected override void Awake()
		{
			base.Awake();
			ResetSequences();
			for (int i = 0; i < bubbles.Length; i++)
			{
				bubbles[i].transform.localScale = Vector3.zero;
			}
			thinkingButton.onClick.AddListener(OnClick);
		}

		private void OnClick()
		{
			// Taps are ignored while a game sequence is running, which includes the half-second
			// delay below, and while the bubbles are shrinking.
			if (GameState.InSequence.IsInState)
			{
				return;
			}
			if (isHiding)
			{
				return;
			}
			if (onClickAction == null)
			{
				animation.Play(UNTAPPABLE_ANIMATION);
				return;
			}
			GameState.InSequence.Activate(this);
			animation.Play(TAPPED_ANIMATION);
			// The action is checked again after the delay, because Hide or the end of the show
			// sequence may have cleared it in the meantime.
			Routine.WaitForSeconds(0.5f, delegate
			{
				GameState.InSequence.Deactivate(this);
				if (onClickAction != null)
				{
					onClickAction();
				}
			});
		}

		public void Show(TextureOrSprite texture, float duration, bool fixXToZero = true, Action onClickAction = null)
		{
			this.fixXToZero = fixXToZero;
			this.onClickAction = onClickAction;
			SetImageColor(Color.white);
			ResetSequences();
			Window.Open();
			if (IsVisible())
			{
				showSequence.Append(CreateHideSequence());
				showSequence.AppendCallback(delegate
				{
					image.TextureOrSprite = texture;
				});
			}
			else
			{
				image.TextureOrSprite = texture;
			}
			showSequence.Append(CreateShowSequence());
			showSequence.AppendInterval(duration);
			showSequence.Append(CreateHideSequence());
			showSequence.AppendCallback(delegate
			{
				this.onClickAction = null;
				Window.Close();
			});
		}

		public void SetImageColor(Color color)
		{
			image.SetColor(color);
		}

		public void Hide()
		{
			showSequence.Kill(true);
			Window.Close();
			onClickAction = null;
		}

		private Sequence CreateShowSequence()
		{
			Sequence sequence = DOTween.Sequence();
			// Bubbles grow from last to first, each scaling over 0.2 s with its fade inserted at
			// the same start time, so three bubbles take 0.6 s in total.
			for (int i = bubbles.Length - 1; i >= 0; i--)
			{
				Image image = bubbles[i];
				float time = sequence.Duration(includeLoops: true);
				sequence.Append(image.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
				sequence.Insert(time, image.DOFade(1f, 0.2f));
			}
			return sequence;
		}

		private Sequence CreateHideSequence()
		{
			Sequence sequence = DOTween.Sequence();
			sequence.AppendCallback(delegate
			{
				isHiding = true;
			});
			for (int i = 0; i < bubbles.Length; i++)
			{
				Image image = bubbles[i];
				float time = sequence.Duration(includeLoops: true);
				sequence.Append(image.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack));
				sequence.Insert(time, image.DOFade(0f, 0.2f));
			}
			sequence.AppendCallback(delegate
			{
				isHiding = false;
			});
			return sequence;
		}

		private bool IsVisible()
		{
			for (int i = 0; i < bubbles.Length; i++)
			{
				if (bubbles[i].color.a > 0f)
				{
					return true;
				}
			}
			return false;
		}

		private void ResetSequences()
		{
			if (showSequence != null)
			{
				showSequence.Kill();
				showSequence.SetRecyclable(true);
			}
			showSequence = DOTween.Sequence();
			// The live sequence is marked non-recyclable so DOTween won't reuse the instance this
			// field still refers to; the old one is handed back for recycling once it is killed.
			showSequence.SetRecyclable(recyclable: false);
			isHiding = false;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			thinkingButton.onClick.RemoveAllListeners();
		}
	}
}
