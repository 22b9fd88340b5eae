using System.Collections;
using Pelsara.Framework.Routines;
using Pelsara.Framework.Services;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.GameStateMachines;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using Pelsara.MTF.Sessions;
using Pelsara.MTF.UI.Christmas2018;

namespace Pelsara.MTF.UI.Startup
{
    /// <summary>
    /// Opens the popups that belong to the start of a session, once the windows that interrupt
    /// play (save choice, tutorials, evolution, level-up) are done: the Christmas 2018 start-up
    /// popup while its event runs.
    /// </summary>
    [ServiceInterface]
    [DependsOn(typeof(IWindowService))]
    public class SessionStartPopupsService : AutoRegisterService<SessionStartPopupsService>
    {
        private Routine showRoutine;

        protected override void Awake()
        {
            base.Awake();
            this.WaitForDependencies(() => Session.OnStartEvent += OnSessionStart);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Session.OnStartEvent -= OnSessionStart;
        }

        private void OnSessionStart()
        {
            // A second start while one run still waits is folded into that run.
            if (showRoutine != null && showRoutine.Running)
            {
                return;
            }

            showRoutine = Routine.Start(ShowPopupsEnumerator());
        }

        private IEnumerator ShowPopupsEnumerator()
        {
            yield return null;

            while (GameState.InSequence.IsInState || GameState.Tutorial.IsInState || GameState.LoadingEnvironment.IsInState || InterruptingWindowScheduler.GetWindowToOpen() != null)
            {
                yield return null;
            }

            Christmas2018StartUpWindow christmasPopup = Christmas2018StartUpWindow.Instance;
            if (christmasPopup != null && christmasPopup.ShouldShow)
            {
                WindowID.Christmas2018StartUp.Window.Open();
            }
        }
    }
}
