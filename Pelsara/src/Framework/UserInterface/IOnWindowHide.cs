/*
 * Callback for when a window begins hiding; compare IOnWindowHidden.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowHide {
    void OnWindowHide();
  }
}
