using Pelsara.Framework.Routines;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.General;
using Pelsara.MTF.UI.WindowManager;
using UnityEngine;

namespace Pelsara.MTF.UI.Tamatown
{
    /// <summary>
    /// The send-off of a pet whose career is complete: the town's welcome ceremony plays while the
    /// window shows. Leaving sends the pet to town and opens the new egg behind the loading screen.
    /// </summary>
    public class TamatownCareerCeremonyWindow : MonoBehaviour, IOnWindowShow, IOnWindowHide
    {
        private TamatownWelcomeCeremony ceremony;

        void IOnWindowShow.OnWindowShow()
        {
            ceremony = FindObjectOfType<TamatownWelcomeCeremony>();
            Routine.Start(ceremony.PlayEnumerator(), this);
        }

        void IOnWindowHide.OnWindowHide()
        {
            ceremony.Clear();
        }

        public void Leave()
        {
            SingletonBehaviour<LoadingOverlay>.Instance.Show(LoadingOverlay.LoadVisual.FullScreen, () =>
            {
                Singleton<ActiveTamagotchi>.Instance.SendToTown();
                WindowID.EggOpening.Window.Open();
            });
        }
    }
}
