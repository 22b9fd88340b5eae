/*
 * Hook a pooled object implements in order to react when it is despawned.
 */
namespace Pelsara.Pooling {

    public interface IOnDespawn {

        #region methods

        void OnDespawn();

        #endregion

    }

}
