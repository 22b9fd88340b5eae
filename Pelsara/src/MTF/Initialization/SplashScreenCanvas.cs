/*
 * Registers the splash screen's canvas and canvas group as a scene singleton, so other code can
 * reach both through Instance.
 */
using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Initialization
{
    public class SplashScreenCanvas : SingletonBehaviour<SplashScreenCanvas>
    {
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private CanvasGroup canvasGroup;

        public Canvas Canvas => canvas;

        public CanvasGroup CanvasGroup => canvasGroup;

        protected override void Awake()
        {
            Debug.Log("SplashScreenCanvas loaded");
            base.Awake();
        }
    }
}
