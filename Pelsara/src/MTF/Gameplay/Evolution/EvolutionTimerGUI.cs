/*
 * Shows the active pet's evolution progress as an image fill and pulses a transform while the pet
 * can evolve. When the window initializes, it builds one reusable looping punch-scale sequence and
 * hooks the button. Each frame, Update sets the fill and starts or stops the pulse when the
 * CanEvolve result changes. The drawingAttention flag records which of the two states is current.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Pelsara.MTF.General;
using Pelsara.Framework.UserInterface;

namespace Pelsara.MTF.Gameplay.Evolution
{
    using Services = Pelsara.Framework.Services;

    [RequireComponent(typeof(Button))]
    public class EvolutionTimerGUI : MonoBehaviour, IOnWindowInitialized
    {
        [SerializeField]
        Image fillImage;
        
        [SerializeField]
        RectTransform scaleTransform;

        Button button;
        Sequence evolveReadySequence;
        bool drawingAttention = false;

        void IOnWindowInitialized.OnWindowInitialized(Window window)
        {
            CreateEvolveReadySequence();

            this.button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        static void OnButtonClick()
        {
        }

        private void CreateEvolveReadySequence()
        {
            this.evolveReadySequence = DOTween.Sequence();
            // With auto-kill off, the sequence survives completion and can be restarted any number
            // of times. The -1 loop count repeats the punch and 0.2 s pause forever, and Rewind
            // leaves it paused at its start until needed.
            this.evolveReadySequence.SetAutoKill(false);
            this.evolveReadySequence.Append(scaleTransform.DOPunchScale(Vector3.one * 0.2f, 1f));
            this.evolveReadySequence.AppendInterval(0.2f);
            this.evolveReadySequence.SetLoops(-1);
            this.evolveReadySequence.Rewind();
        }

        private void Update()
        {
            var evolution = Singleton<ActiveTamagotchi>.Instance.Evolution;

            // EvolutionProgress is written straight into the fill amount, which Unity's Image uses
            // in the 0 to 1 range.
            fillImage.fillAmount = evolution.EvolutionProgress;

            bool canEvolve = Services.Services.ActiveTamagotchi.Evolution.CanEvolve();
            // The flag makes each change run once. The pulse starts only when CanEvolve turns true
            // and stops only when it turns false, rather than restarting every frame.
            if(drawingAttention && !canEvolve)
                StopDrawAttention();

            if(!drawingAttention)
            {
                if(canEvolve)
                    DrawAttention();
            }
        }

        private void DrawAttention()
        {
            drawingAttention = true;

            // Completing first and then restarting, with the delay included and unchanged, begins
            // the pulse cleanly from its first frame.
            this.evolveReadySequence.Complete();
            this.evolveReadySequence.Restart(true, -1);
        }

        private void StopDrawAttention()
        {
            drawingAttention = false;

            // Rewind returns the scale to where the sequence began and pauses it.
            this.evolveReadySequence.Rewind();
        }
    }
}
