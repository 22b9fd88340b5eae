/*
 * Counterpart hook that is called when a page stops being active.
 */
namespace Pelsara.MTF.UI.Generic.Pages
{
    public interface IOnPageDeactivated
    {
        #region methods

        void Deactivate();

        #endregion
    }
}
