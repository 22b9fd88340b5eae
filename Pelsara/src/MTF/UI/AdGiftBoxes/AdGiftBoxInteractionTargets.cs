/*
 * Identifies where a free ad gift box interaction happens, such as home, shop, respin or tree.
 */
namespace Pelsara.MTF.UI.AdGiftBoxes {
    public enum AdGiftBoxInteractionTargets {
        free_gift_home,
        free_gift_shop,
        free_gift_home_respin,
        free_gift_christmas_tree
    }
}
