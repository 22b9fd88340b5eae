/*
 * Hook that is called when a page becomes active.
 */
namespace Pelsara.MTF.UI.Generic.Pages {
    public interface IOnPageActivated {
        #region methods

        void Activate();

        #endregion
    }
}
