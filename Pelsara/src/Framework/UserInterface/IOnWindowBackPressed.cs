/*
 * Callback invoked on a window component when back is pressed.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowBackPressed {
    void OnWindowBackPressed();
  }
}
