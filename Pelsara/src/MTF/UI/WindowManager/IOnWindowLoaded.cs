/*
 * Callback that is invoked on a window once its loading is done.
 */
namespace Pelsara.MTF.UI.WindowManager {
    public interface IOnWindowLoaded {
        void OnWindowLoaded();
    }
}
