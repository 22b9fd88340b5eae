/*
 * Callback invoked on a window component when that window loses focus.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowUnfocus {
    void OnWindowUnfocus();
  }
}
