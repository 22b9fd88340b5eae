/*
 * Exposes a read-only State, and out variance lets a derived state type stand in for its base.
 */
namespace Pelsara.MTF.UI.Generic {
    public interface IStateful<out StateType> {

        #region properties

        StateType State { get; }

        #endregion

    }
}
