/*
 * Base contract for lockable content, giving its display name, GUI texture, and separate locked
 * and disabled flags.
 */
using Pelsara.Framework.ResourceAssets.Loading;

namespace Pelsara.MTF.Unlocking {
    public interface IUnlockable {

        #region properties

        string DisplayName { get; }
        ILoadableTexture GUITexture { get; }

        bool IsLocked { get; }
        bool IsDisabled { get; }

        #endregion

    }
}
