/*
 * Callback for onboarding objects that react when a thought is clicked.
 */
namespace Pelsara.MTF.UI.Onboarding {
    public interface IOnThoughtClickable {

        #region methods

        void OnThoughtClicked();

        #endregion

    }
}
