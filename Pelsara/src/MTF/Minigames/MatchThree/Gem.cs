/*
 * Represents one gem on the match-three grid. It keeps the gem's color, bonus and grid
 * coordinates, animates the gem with DOTween sequences, and passes pointer clicks and drags to the
 * MatchThreeManager singleton. Callers must run InitializeEnumerator first, because it caches the
 * Sprite child's renderer and the default scale that the exit and selection animations use.
 * Collapse, trigger and bounce are exposed as coroutine enumerators that finish when their
 * sequence completes, so callers can yield on them to order board steps. The four stored sequences
 * are shared state: OnDespawn kills them and OnPause pauses them.
 */
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.General;
using Pelsara.Pooling;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Minigames.MatchThree
{
    public class Gem : MonoBehaviour, IPointerClickHandler, IOnDespawn, IDragHandler, IBeginDragHandler, IOnPause
    {
        #region Input

        /// <summary>
        /// Gates the click and drag handlers; changed through ToggleInteractable.
        /// </summary>
        private bool isInteractable = true;

        #endregion

        #region GemProperty

        [SerializeField]
        private GemColor gemColor = default;
        public GemColor GemColor { get { return gemColor; } }

        [SerializeField]
        private GemBonus gemBonus = default;
        public GemBonus GemBonus { get { return gemBonus; } }

        /// <summary>
        /// Cleared by InitializeEnumerator; otherwise set from outside.
        /// </summary>
        private bool ignoreBonus = default;
        public bool IgnoreBonus { get { return ignoreBonus; } set { ignoreBonus = value; } }

        /// <summary>
        /// Column and row, written only through SetCoordinates so the range check runs on every
        /// change.
        /// </summary>
        private int x = default;
        public int X { get { return x; } }

        private int y = default;
        public int Y { get { return y; } }

        /// <summary>
        /// Both flags are cleared at the start of TriggerEnumerator; setting them is left to
        /// callers.
        /// </summary>
        bool isDirty = default;
        public bool IsDirty { get { return isDirty; } set { isDirty = value; } }

        bool isTriggered = default;
        public bool IsTriggered { get { return isTriggered; } set { isTriggered = value; } }

        #endregion

        #region MonoBehaviour

        public IEnumerator InitializeEnumerator(int x, int y)
        {
            SetCoordinates(x, y);
            // The scale is captured only while the field is still the zero vector, so a pooled gem
            // that is initialized again keeps its first scale instead of whatever scale an earlier
            // animation left behind.
            if (defaultScale == default)
            {
                defaultScale = transform.localScale;
            }
            // The exit animation ends at zero scale, so a reused gem has to be restored here
            // before it shows again.
            transform.localScale = Vector3.one;
            ignoreBonus = false;
            // Requires a child named Sprite; Find returns null otherwise and the next line throws.
            spriteGameObject = transform.Find("Sprite").gameObject;
            spriteGameObjectRenderer = spriteGameObject.GetComponent<Renderer>();
            // Makes the caller wait one frame before it continues.
            yield return null;
        }

        public void SetCoordinates(int x, int y)
        {
            var gridSize = SingletonBehaviour<MatchThreeManager>.Instance.GridSize;
            // Rows from 0 to twice the grid height minus one pass: with height 8, y = 15 is
            // accepted and y = 16 is logged. Out-of-range values are only logged and are still
            // stored.
            if (x < 0 || y < 0 || x >= gridSize.x || y >= gridSize.y * 2)
            {
                Debug.LogErrorFormat(this, "Coordinates out of range: {0}, {1}, Grid size: {2}, {3}", x, y, gridSize.x, gridSize.y);
            }
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Coordinates change at once while the position eases over SwapTime; with ignoreAnimation
        /// the transform is not moved at all.
        /// </summary>
        public void MoveTo(int x, int y, bool ignoreAnimation = false)
        {
            SetCoordinates(x, y);
            if (!ignoreAnimation)
            {
                transform.DOMove(SingletonBehaviour<MatchThreeManager>.Instance.GridToWorldPosition(x, y), SingletonBehaviour<MatchThreeManager>.Instance.SwapTime).SetEase(SingletonBehaviour<MatchThreeManager>.Instance.SwapGemEase);
            }
        }

        #endregion

        #region Highlight

        public void ShowHighlight()
        {
            // Scales to 1.2 over 0.2 seconds, holds for 0.1 seconds and returns to 1 over 0.2
            // seconds; both targets are absolute, not relative to defaultScale.
            highlightTween = DOTween.Sequence();
            highlightTween.Append(transform.DOScale(1.2f, MINIMUM_DRAG_AMOUNT).SetEase(Ease.InOutSine));
            highlightTween.AppendInterval(0.1f);
            highlightTween.Append(transform.DOScale(1f, MINIMUM_DRAG_AMOUNT).SetEase(Ease.InOutSine));
            highlightTween.Play();
        }

        /// <summary>
        /// Collapse, trigger, bounce and despawn call this first so the pulse stops before they
        /// take over.
        /// </summary>
        private void KillHighlightTween()
        {
            if (highlightTween != null)
            {
                highlightTween.Kill();
            }
        }

        #endregion

        #region Collapse
        public IEnumerator CollapseEnumerator(int collapseDistance, int delayIndex)
        {
            KillHighlightTween();
            // A gem that does not fall returns at once, without the trailing pause.
            if (collapseDistance == 0f)
            {
                yield break;
            }

            // The new row is recorded before the tween starts, so the grid position is the
            // destination while the gem is still moving.
            SetCoordinates(this.x, this.y - collapseDistance);
            // A fall of 3 gives 2 * CollapseTime for the first leg; a fall of 1 gives 0, and that
            // leg is skipped below.
            var time = (collapseDistance - 1) * SingletonBehaviour<MatchThreeManager>.Instance.CollapseTime;

            collapseTween = DOTween.Sequence();
            // Staggers falling gems by delayIndex * CollapseDelayPerIndex.
            collapseTween.AppendInterval(delayIndex * SingletonBehaviour<MatchThreeManager>.Instance.CollapseDelayPerIndex);
            // For a fall of 3 from row 5, the gem is already set to row 2. It accelerates to row
            // 3, then settles into row 2 over 2 * CollapseTime with an overshoot.
            if (collapseDistance > 1)
            {
                collapseTween.Append(transform.DOMove(SingletonBehaviour<MatchThreeManager>.Instance.GridToWorldPosition(this.x, this.y + 1), time).SetEase(Ease.InCirc));
                collapseTween.Append(transform.DOMove(SingletonBehaviour<MatchThreeManager>.Instance.GridToWorldPosition(this.x, this.y), 2f * SingletonBehaviour<MatchThreeManager>.Instance.CollapseTime).SetEase(Ease.OutBack));
            }
            else
            {
                collapseTween.Append(transform.DOMove(SingletonBehaviour<MatchThreeManager>.Instance.GridToWorldPosition(this.x, this.y), 2f * SingletonBehaviour<MatchThreeManager>.Instance.CollapseTime).SetEase(Ease.OutBack));
            }
            collapseTween.Play();
            // Waits for the sequence, then for another 0.1 seconds.
            yield return collapseTween.WaitForCompletionEnumerator();
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        #region Selection

        public void SetAsSelected()
        {
            // Killing every tween on the transform also stops a running MoveTo or Deselect, then
            // scales up to 1.4 times defaultScale.
            transform.DOKill();
            transform.DOScale(defaultScale * 1.4f, 0.3f).SetEase(Ease.InOutCirc);
        }

        public void Deselect()
        {
            transform.DOKill();
            transform.DOScale(defaultScale, 0.3f).SetEase(Ease.OutElastic);
        }
        #endregion

        #region Trigger
        public IEnumerator TriggerEnumerator(int gemIndex)
        {
            KillHighlightTween();
            isTriggered = default;
            this.isDirty = default;
            // All bonus branches run the same exit-and-despawn path. They differ from the default
            // only in when audio plays: plain gems play it right here, while bonus gems play it
            // from a callback after their stagger delay.
            switch (gemBonus)
            {
                case GemBonus.LineClearHorizontal:
                    yield return HorizontalLineTriggerEnumerator(gemIndex);
                    break;
                case GemBonus.LineClearVertical:
                    yield return VerticalLineTriggerEnumerator(gemIndex);
                    break;
                case GemBonus.ColorBomb:
                    yield return ColorBombTriggerEnumerator(gemIndex);
                    break;
                case GemBonus.Bomb:
                    yield return BombTriggerEnumerator(gemIndex);
                    break;
                default:
                    PlayTriggerAudio();
                    yield return NormalTriggerEnumerator(gemIndex);
                    break;
            }

        }

        private void DoNormalExitAnimation(int gemIndex)
        {
            triggerTween = DOTween.Sequence();
            var animationTime = .15f;
            var shrinkTime = 0.25f;
            // Gem index 4 starts 0.2 seconds late. Each gem then swells for 0.15 seconds and
            // shrinks for 0.25 seconds, 0.4 seconds after its delay.
            var delay = gemIndex * .05f;

            #region set delay
            triggerTween.SetDelay(delay);
            #endregion

            #region Line Trigger

            triggerTween.AppendCallback(() =>
            {
                // Plain gems already played audio in TriggerEnumerator, so only bonus gems play it
                // here.
                if (gemBonus != GemBonus.None)
                {
                    PlayTriggerAudio();
                }
            });

            triggerTween.Append(transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), animationTime).SetEase(Ease.OutCirc));
            // Runs alongside the swell and raises the shader's _Additive value to 1; the joined
            // tween below brings it back to 0 while the gem shrinks to nothing.
            triggerTween.Join(DOTween.To(() =>
            {
                return additiveValue;
            }, x => additiveValue = x, 1f, animationTime).SetEase(Ease.OutCirc).OnUpdate(ApplyAdditiveValue));
            triggerTween.Append(transform.DOScale(Vector3.zero, shrinkTime).SetEase(Ease.InCirc));
            triggerTween.Join(DOTween.To(() =>
            {
                return additiveValue;
            }, x => additiveValue = x, 0f, shrinkTime).SetEase(Ease.InCirc).OnUpdate(ApplyAdditiveValue));
            #endregion
            triggerTween.Play();
        }

        #region Audio
        private void PlayTriggerAudio()
        {
            // The array is indexed by the enum's integer value, so its order must follow GemBonus;
            // a null entry means no sound.
            var voiceover = SingletonBehaviour<MatchThreeManager>.Instance.TriggerAudio[(int)gemBonus];
            if (voiceover != null)
            {
                // Plain gems share the manager's TriggerAudioPlayer, while bonus gems use the
                // overload without a player.
                if(gemBonus == GemBonus.None)
                {
                    voiceover.Play(SingletonBehaviour<MatchThreeManager>.Instance.TriggerAudioPlayer, this);
                }
                else
                {
                    voiceover.Play(this);
                }
            }
        }
        #endregion

        #region Additive Animation

        private void ApplyAdditiveValue()
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // value changes only this gem.
            spriteGameObjectRenderer.material.SetFloat("_Additive", additiveValue);
        }

        #endregion

        #region Normal
        private IEnumerator NormalTriggerEnumerator(int gemIndex)
        {
            DoNormalExitAnimation(gemIndex);
            yield return triggerTween.WaitForCompletionEnumerator();
            // The despawn is skipped if the object is already inactive.
            if (gameObject.activeSelf)
            {
                SimplePool.Despawn(this);
            }
            // Short pause before the caller resumes.
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        #region LineClear
        /// <summary>
        /// Runs the same steps as NormalTriggerEnumerator.
        /// </summary>
        private IEnumerator VerticalLineTriggerEnumerator(int gemIndex)
        {
            DoNormalExitAnimation(gemIndex);
            yield return triggerTween.WaitForCompletionEnumerator();
            if (gameObject.activeSelf)
            {
                SimplePool.Despawn(this);
            }
            yield return new WaitForSeconds(0.1f);
        }

        private IEnumerator HorizontalLineTriggerEnumerator(int gemIndex)
        {
            DoNormalExitAnimation(gemIndex);
            yield return triggerTween.WaitForCompletionEnumerator();
            if (gameObject.activeSelf)
            {
                SimplePool.Despawn(this);
            }
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        #region Bomb
        /// <summary>
        /// Runs the same steps as NormalTriggerEnumerator.
        /// </summary>
        private IEnumerator BombTriggerEnumerator(int gemIndex)
        {
            DoNormalExitAnimation(gemIndex);
            yield return triggerTween.WaitForCompletionEnumerator();
            if (gameObject.activeSelf)
            {
                SimplePool.Despawn(this);
            }
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        #region Color Bomb
        /// <summary>
        /// Runs the same steps as NormalTriggerEnumerator.
        /// </summary>
        private IEnumerator ColorBombTriggerEnumerator(int gemIndex)
        {
            DoNormalExitAnimation(gemIndex);
            yield return triggerTween.WaitForCompletionEnumerator();
            if (gameObject.activeSelf)
            {
                SimplePool.Despawn(this);
            }
            yield return new WaitForSeconds(0.1f);
        }
        #endregion

        #endregion

        #region Bounce
        public IEnumerator BounceEnumerator(Gem source, float strength, int maxDistance = 3)
        {
            KillHighlightTween();
            // Grid (Manhattan) distance: with the source at (2,2), a gem at (4,3) is at distance 3
            // and bounces with the default maxDistance, while (5,3) is at 4 and does not.
            var distance = Mathf.Abs(x - source.x) + Mathf.Abs(y - source.y);
            if (distance > maxDistance)
            {
                yield break;
            }
            var sourcePosition = SingletonBehaviour<MatchThreeManager>.Instance.GridToWorldPosition(source.x, source.y);
            var currentPosition = transform.position;
            // The direction points toward the source, so the gem moves toward it by strength world
            // units over 0.2 seconds. It then returns over 0.2 seconds to the position it had when
            // the bounce began.
            var direction = sourcePosition - currentPosition;
            bounceTween = DOTween.Sequence();
            bounceTween.Append(transform.DOMove(currentPosition + direction.normalized * strength, MINIMUM_DRAG_AMOUNT));
            bounceTween.Append(transform.DOMove(currentPosition, MINIMUM_DRAG_AMOUNT));
            bounceTween.Play();
            yield return bounceTween.WaitForCompletionEnumerator();
        }
        #endregion

        #region Spawner

        /// <summary>
        /// Kills every stored sequence so none of them keeps moving the transform or setting the
        /// material after the gem goes back to the pool.
        /// </summary>
        public void OnDespawn()
        {
            if (collapseTween != null)
            {
                collapseTween.Kill();
            }
            if (triggerTween != null)
            {
                triggerTween.Kill();
            }
            if (bounceTween != null)
            {
                bounceTween.Kill();
            }
            KillHighlightTween();
        }
        #endregion

        #region Driver

        #region Drag

        /// <summary>
        /// Also serves as the duration, in seconds, of each highlight and bounce leg.
        /// </summary>
        private const float MINIMUM_DRAG_AMOUNT = 0.2f;
        private Vector2 startDragPosition;
        private bool isDragging;
        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (!isInteractable) return;
            if (!isDragging) return;
            // The swipe fires once either axis has moved at least 0.2: a start of (100,100) and a
            // current position of (100.1,100.5) sends (0.1,0.5).
            if (Mathf.Abs(eventData.position.x - startDragPosition.x) < MINIMUM_DRAG_AMOUNT)
            {
                if (Mathf.Abs(eventData.position.y - startDragPosition.y) < MINIMUM_DRAG_AMOUNT)
                {
                    return;
                }
            }
            SingletonBehaviour<MatchThreeManager>.Instance.DoSwipe(this, eventData.position - startDragPosition);
            // Cleared so each drag sends at most one swipe; the next swipe needs a new
            // OnBeginDrag.
            this.isDragging = false;
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (!isInteractable) return;
            this.isDragging = true;
            // Screen position of the drag start, which OnDrag measures against.
            this.startDragPosition = eventData.position;
        }
        #endregion

        #region Click
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (!isInteractable) return;
            // The manager decides what a click means; the gem only reports itself.
            SingletonBehaviour<MatchThreeManager>.Instance.SetClicked(this);
        }
        #endregion

        #region Toggle Interactable
        /// <summary>
        /// Only click and drag are gated; running animations are not affected.
        /// </summary>
        public void ToggleInteractable(bool isOn)
        {
            isInteractable = isOn;
        }
        #endregion

        void IOnPause.OnPause(bool isPaused)
        {
            // Passes the pause state to each stored sequence that exists. Tweens started by
            // MoveTo, SetAsSelected and Deselect are not stored, so this does not reach them.
            collapseTween?.Pause(isPaused);
            highlightTween?.Pause(isPaused);
            triggerTween?.Pause(isPaused);
            bounceTween?.Pause(isPaused);
        }

        #endregion
        #region Action Tweens
        /// <summary>
        /// Stored so that OnPause and OnDespawn can reach them; each one is replaced when its
        /// animation starts again.
        /// </summary>
        private Sequence collapseTween;
        private Sequence triggerTween;
        private Sequence bounceTween;
        private Sequence highlightTween;
        #endregion

        #region Renderer

        /// <summary>
        /// Captured once by InitializeEnumerator and used as the base for the selection scale.
        /// </summary>
        private Vector3 defaultScale;
        private GameObject spriteGameObject;
        private Renderer spriteGameObjectRenderer;
        /// <summary>
        /// Current _Additive shader value, driven by the exit animation.
        /// </summary>
        private float additiveValue;

        #endregion
    }
}
