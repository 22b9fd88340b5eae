/*
 * Hook a pooled object implements in order to react when it is spawned.
 */
namespace Pelsara.Pooling {

    public interface IOnSpawn {

        #region methods

        void OnSpawn();

        #endregion

    }

}
