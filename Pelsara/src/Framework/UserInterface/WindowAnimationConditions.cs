using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
    /// <summary>
    /// Checks which window held focus when an animation is about to run. The "from" ID wins when
    /// both are set; with neither set the animation never triggers.
    /// </summary>
    [System.Serializable]
    public class WindowAnimationConditions
    {
        [SerializeField]
        private WindowID triggerWhenFromWindowID;
        [SerializeField]
        private WindowID triggerWhenNotFromWindowID;

        /// <summary>
        /// Static, so every instance shares one lookup of the window service.
        /// </summary>
        private static ServiceReference<IWindowService> windowService = new ServiceReference<IWindowService>();

        public bool CanTrigger()
        {
            var activeWindow = windowService.Reference.FocussedWindow;

            if (triggerWhenFromWindowID != null)
            {
                //If activeWindow is null
                if (activeWindow == null) return false;

                //If windowID matches the activeWindow we are good
                if (activeWindow.ID == triggerWhenFromWindowID) return true;

                //Otherwise we are not good
                return false;
            }

            if (triggerWhenNotFromWindowID != null)
            {
                //If activeWindow is null
                if(activeWindow == null) return true;

                //If windowID doesn't match activeWindow we are good
                if (activeWindow.ID != triggerWhenNotFromWindowID) return true;

                //Otherwise we are not good
                return false;
            }

            //By default we are not good
            return false;
        }
    }
}
