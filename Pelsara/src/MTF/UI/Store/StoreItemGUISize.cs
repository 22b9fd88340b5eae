/*
 * Size variant of a store item's GUI, either small or large.
 */
namespace Pelsara.MTF.UI.Store {
    public enum StoreItemGUISize {
        Small,
        Large
    }
}
