/*
 * Direction of a value change on a main button, either increase or decrease.
 */
namespace Pelsara.MTF.UI.MainButtons {
    public enum ChangeType {
        Increase,
        Decrease
    }
}
