/*
 * Hook a pooled object implements in order to react when it is pooled.
 */
namespace Pelsara.Pooling {

    public interface IOnPool {

        #region methods

        void OnPool();

        #endregion

    }

}
