/*
 * Runs one floating doodle on the board. Initialize sizes its collider to the sprite and grows the
 * doodle in from near-zero scale. Update pulls the doodle toward its parent's origin and, while
 * jiggling, sways it. A pointer press is passed on to the DoodlePopManager singleton. The other
 * public calls are one-off visual cues made of scale, rotation or shake tweens and physics
 * impulses. Initialize has to run before Update or any other call, because it caches the
 * Rigidbody2D and SpriteRenderer they use.
 */
using DG.Tweening;
using Pelsara.MTF.General;
using Pelsara.MTF.Sheets;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Minigames.DoodlePop
{
    [RequireComponent(typeof(SpriteRenderer))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class DoodlePopItem : MonoBehaviour, IPointerDownHandler
    {
        /// <summary>
        /// Uniform local scales: a doodle rests at NORMAL_SIZE, ShowAsHint tweens it up to
        /// HINT_SIZE, and RemoveHint snaps it back.
        /// </summary>
        private const float NORMAL_SIZE = 0.15f;
        private const float HINT_SIZE = 0.2f;

        #region VARIABLES

        [SerializeField]
        private BoxCollider2D boxCollider2D;

        private Rigidbody2D rigidbody2D;
        private SpriteRenderer spriteRenderer;

        private SpriteInfo spriteInfo;
        private Jiggling jiggling;

        /// <summary>
        /// Phase in radians fed to Mathf.Sin. Jiggle seeds it randomly so that doodles sway out of
        /// step with each other.
        /// </summary>
        private float jiggleParameter;
        private enum Jiggling { None, Soft, Hard }
        /// <summary>
        /// While true, Update pulls the doodle inward every frame. Explode clears it, and only
        /// Initialize sets it again.
        /// </summary>
        private bool moveInwards = true;

        #endregion VARIABLES

        public SpriteInfo SpriteInfo
        {
            get
            {
                return spriteInfo;
            }
        }
        
        public Sprite Sprite
        {
            get
            {
                return this.spriteInfo.sprite;
            }
        }

        #region PUBLIC METHODS

        public void Initialize(SpriteInfo spriteInfo)
        {
            this.spriteInfo = spriteInfo;

            rigidbody2D = GetComponent<Rigidbody2D>();
            spriteRenderer = GetComponent<SpriteRenderer>();
            moveInwards = true;

            // Converts the sprite's pixel rect to units, e.g. 200x100 px at 100 pixels per unit
            // gives a 2x1 box. The box is local to the transform, so it scales with the doodle.
            boxCollider2D.size = new Vector2(
                spriteInfo.sprite.rect.width / spriteInfo.sprite.pixelsPerUnit,
                spriteInfo.sprite.rect.height / spriteInfo.sprite.pixelsPerUnit);

            spriteRenderer.sprite = spriteInfo.sprite;
            // Starts almost invisible and tweens up to NORMAL_SIZE. The second DOScale argument is
            // the duration in seconds.
            transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            transform.DOScale(NORMAL_SIZE, HINT_SIZE);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            SingletonBehaviour<DoodlePopManager>.Instance.ReportItemClicked(this);
        }

        private void Update()
        {
            if (moveInwards)
            {
                // The force is the negated local offset, so the pull grows linearly with distance
                // like a spring. A doodle at (2, -1) is pushed by (-2, 1).
                rigidbody2D.AddForce(new Vector2(-this.transform.localPosition.x, -this.transform.localPosition.y));
            }

            if (jiggling != Jiggling.None)
            {
                // The phase advances by 15 rad/s when soft and 25 when hard. Each frame then adds
                // a rotation of sin(phase) times 1.5 or 3 degrees, which rocks the doodle back and
                // forth.
                jiggleParameter += (Time.deltaTime * (jiggling != Jiggling.Hard ? 15 : 25));
                transform.Rotate(Vector3.forward, Mathf.Sin(jiggleParameter) * (jiggling != Jiggling.Hard ? 1.5f : 3));
            }
        }

        public void SetMaterial(Material material)
        {
            spriteRenderer.sharedMaterial = material;
        }

        public void ShowAsHint()
        {
            transform.DOScale(HINT_SIZE, 0.3f).SetEase(Ease.OutBack);
        }

        public void RemoveHint()
        {
            // Sets the scale directly with no tween, so the hinted size ends at once.
            transform.localScale = Vector3.one * NORMAL_SIZE;
        }

        public void Disappear()
        {
            transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);
            transform.DORotate(Vector3.forward * 360f, 0.5f, RotateMode.FastBeyond360).SetRelative();
        }

        public IEnumerator WaitForDisappeared()
        {
            // Polls once per frame until Disappear's shrink tween reaches 0.01 or less. If the
            // doodle is already that small, it returns immediately.
            while (transform.localScale.x > 0.01f)
            {
                yield return null;
            }
        }

        public IEnumerator WrongItemEnumerator()
        {
            yield return transform.DOShakeRotation(0.5f, Vector3.forward * 180f, 15, 90f, true).WaitForCompletionEnumerator();
        }

        public void Jiggle(bool jigglerHarder)
        {
            if (jigglerHarder)
            {
                jiggling = Jiggling.Hard;
            }
            else
            {
                jiggling = Jiggling.Soft;
            }

            jiggleParameter = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
        }

        public void StopJiggling()
        {
            jiggling = Jiggling.None;
        }

        public void Explode()
        {
            // Gives an impulse of 1.2 outward from the origin, plus a small random spin. At the
            // exact origin the normalized vector is zero, so there is no push. Clearing
            // moveInwards stops Update from pulling the doodle back.
            this.rigidbody2D.AddForce(new Vector2(this.transform.localPosition.x, this.transform.localPosition.y).normalized * 1.2f, ForceMode2D.Impulse);
            this.rigidbody2D.AddTorque(Random.Range(-0.05f, 0.05f), ForceMode2D.Impulse);
            this.moveInwards = false;
        }

        public void DistractUser()
        {
            // Uses the same outward push as Explode, with its strength taken from the settings
            // sheet. moveInwards stays on, so the doodles drift back afterwards.
            this.rigidbody2D.AddForce(new Vector2(this.transform.localPosition.x, this.transform.localPosition.y).normalized * MinigameSettingsSheet.DoodlePop.ItemDistractionForce, ForceMode2D.Impulse);
            this.rigidbody2D.AddTorque(Random.Range(-0.05f, 0.05f), ForceMode2D.Impulse);
        }

        #endregion PUBLIC METHODS
    }
}
