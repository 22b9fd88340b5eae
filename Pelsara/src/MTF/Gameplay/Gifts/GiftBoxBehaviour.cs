/*
 * Drives a pooled gift box in the world. While idle it spins and bobs; a click asks the gifts
 * service to give the gift; Trigger plays the opening animation and calls back when it ends.
 * OnPool caches the AudioPlayer, and OnSpawn kills any leftover tween and resets position and
 * scale. The isTriggering flag halts the idle motion during the animation and is exposed so the
 * service can ignore repeated clicks.
 */
using System;
using DG.Tweening;
using Pelsara.Framework.Audio;
using Pelsara.Framework.Audio.Library;
using Pelsara.Framework.Routines;
using Services = Pelsara.Framework.Services;
using Pelsara.Pooling;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pelsara.MTF.Gameplay.Gifts
{
    [RequireComponent(typeof(AudioPlayer))]
    public class GiftBoxBehaviour : MonoBehaviour, IPointerClickHandler, IOnSpawn, IOnPool
    {
        [SerializeField]
        Transform rotator;
        [SerializeField]
        float rotateSpeed;
        [SerializeField]
        float bounceSpeed;
        [SerializeField]
        float bounceHeight;
        [SerializeField]
        GameObject particle;

        [SerializeField]
        AnimationCurve shrinkCurve;

        [SerializeField]
        AnimationCurve suspenseCurve;

        [SerializeField]
        AnimationCurve explodeCurve;

        [SerializeField]
        AudioKeyReference giftAudio;

        Vector3 startPosition;
        float bounce;
        Sequence triggerTween;

        AudioPlayer audioPlayer;

        [NonSerialized]
        bool isTriggering;
        public bool IsTriggering
        {
            get { return isTriggering; }
        }

        public void OnSpawn()
        {
            if(triggerTween != null)
                triggerTween.Kill();

            isTriggering = false;
            transform.localPosition = Vector3.zero;

            // The start position is read after the local position is zeroed, so the box bobs
            // around its parent's origin in world space.
            startPosition = transform.position;
            transform.localScale = Vector3.one;
        }

        private void Update()
        {
            if(isTriggering)
                return;

            rotator.Rotate(Vector3.up, rotateSpeed * Time.deltaTime);

            // Sine is in -1..1, so bounce runs from 0.5 to 1.5. With bounceHeight 2, the box moves
            // between 1 and 3 units above its start.
            bounce = 1 + Mathf.Sin(bounceSpeed * Time.time) * 0.5f;
            transform.position = startPosition + Vector3.up * (bounce * bounceHeight);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Services.Services.GiftsService.GiveGift();
        }

        public void Trigger(Action callback)
        {
            isTriggering = true;

            giftAudio.Play(audioPlayer, this);

            // Killing an earlier open tween keeps two sequences from driving the same transform.
            if(triggerTween != null)
                triggerTween.Kill();

            triggerTween = DOTween.Sequence();
            triggerTween.Append(transform.DOScale(new Vector3(0.5f, 1, 0.5f), 1f).SetEase(shrinkCurve));

            // Join runs the one-unit rise over the same first second as the squash to half width.
            triggerTween.Join(transform.DOMoveY(transform.position.y + 1, 1f).SetEase(suspenseCurve));
            // The callback fires when the rise ends. It spawns the particle 0.2 s later, 2 units
            // above wherever the box is at that moment.
            triggerTween.AppendCallback(() => {
                Routine.WaitForSeconds(0.2f, () => {
                    SimplePool.Spawn(particle, transform.position + Vector3.up * 2, Quaternion.identity, 3f); 
                }); 
            });

            // This Join starts at the callback's point, so the box swells to 2 in 0.2 s. The
            // appended step then shrinks it to near zero in 0.1 s, about 1.3 s in all.
            triggerTween.Join(transform.DOScale(new Vector3(2f, 2f, 2f), 0.2f).SetEase(explodeCurve));
            triggerTween.Append(transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.1f));
            

            triggerTween.OnComplete(() => 
            {
                // The flag is cleared before the callback, so the caller already sees the box as
                // not triggering.
                isTriggering = false;
                callback();
            });
            triggerTween.Play();
        }

        void IOnPool.OnPool()
        {
            // The cached player is the one Trigger passes to the gift sound.
            audioPlayer = GetComponent<AudioPlayer>();
        }
    }
}
