/*
 * Callback invoked on a window component when that window gains focus.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowFocus {
    void OnWindowFocus();
  }
}
