/*
 * Callback for objects that must refresh themselves when the display language changes.
 */
namespace Pelsara.MTF.UI.Generic {
    public interface IOnLanguageChanged {
        void OnLanguageChanged();
    }
}
