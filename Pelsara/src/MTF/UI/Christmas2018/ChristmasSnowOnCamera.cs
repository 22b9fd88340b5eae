/*
 * Shows a snowfall particle object under this camera while at least one window from a configured
 * list is open. The particles are instantiated once in Awake and start hidden. Once the window
 * service is ready, its show and hide events adjust a count of listed windows currently showing:
 * any show turns the particles on, and they turn off when the count returns to zero.
 */
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.MTF.UI.Christmas2018
{
    [RequireComponent(typeof(UnityEngine.Camera))]
    [DependsOn(typeof(IWindowService))]
    public class ChristmasSnowOnCamera : MonoBehaviour
    {
        [SerializeField]
        [WindowIDEditorOptions(CanShowAsReference = false)]
        private List<WindowID> windowsWithSnow = null;

        [SerializeField]
        private GameObject snowFallParticlesPrefab = null;

        /// <summary>
        /// Instance owned by this component and parented to its transform.
        /// </summary>
        private GameObject snowFallParticles = null;

        private int windowsWithSnowShowingCount = 0;

        private void Awake()
        {
            snowFallParticles = Instantiate(snowFallParticlesPrefab, transform);
            snowFallParticles.SetActive(false);

            // Subscriptions are deferred until the window service dependency is available.
            this.WaitForDependencies(Initialize);
        }

        private void Initialize()
        {
            Services.WindowService.OnShowWindowEvent += OnWindowShow;
            Services.WindowService.OnHideWindowEvent += OnWindowHide;
        }

        private void OnWindowShow(Window window)
        {
            if (windowsWithSnow.Contains(window.ID))
            {
                // The count relies on each show of a listed window being matched by exactly one
                // hide; with two listed windows open it is 2, one hiding leaves 1 and the snow
                // stays on.
                windowsWithSnowShowingCount++;

                snowFallParticles.SetActive(true);
            }
        }

        private void OnWindowHide(Window window)
        {
            if (windowsWithSnow.Contains(window.ID))
            {
                windowsWithSnowShowingCount--;

                if (windowsWithSnowShowingCount == 0)
                {
                    snowFallParticles.SetActive(false);
                }
            }
        }
    }
}
