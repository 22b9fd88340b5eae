/*
 * An item GUI that also reports through CanShow whether it should be displayed at all.
 */
namespace Pelsara.MTF.UI.Generic {
    public interface IOptionalItemGUI<TItemIDType> : IItemGUI<TItemIDType> {
        #region properties

        bool CanShow { get; }

        #endregion

    }
}
