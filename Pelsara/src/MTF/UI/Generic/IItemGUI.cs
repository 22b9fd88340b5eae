/*
 * A GUI element that is set up for one item, identified by a generic ID type.
 */
namespace Pelsara.MTF.UI.Generic {
    public interface IItemGUI<TItemIDType> {

        #region methods 
        void Initialize(TItemIDType targetItem);

        #endregion

    }
}
