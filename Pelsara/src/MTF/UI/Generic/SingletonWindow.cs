/*
 * Base for a window component that becomes the registered singleton only when its Window reports
 * initialization, and then runs a subclass hook.
 */
namespace Pelsara.MTF.UI.Generic
{
    using Pelsara.Framework.UserInterface;
    using General;
    using UnityEngine;

    [RequireComponent(typeof(Window))]
    public class SingletonWindow<T> : SingletonBehaviour<T>, IOnWindowInitialized where T: MonoBehaviour
    {
        protected Window Window { get; private set; }
        protected bool IsInitialized => Window != null;

        public void OnWindowInitialized(Window window)
        {
            // Window is set first, so IsInitialized is already true during registration and inside
            // the hook.
            this.Window = window;
            this.RegisterInstance();
            OnWindowInitialized();
        }

        protected virtual void OnWindowInitialized()
        {
        }
    }
}
