/*
 * Spline content that rebuilds itself when UpdateContent is called.
 */
namespace Pelsara.Splines {

    public interface ISplineContent {

        #region methods

        void UpdateContent();

        #endregion

    }

}
