/*
 * Callback invoked after a window has been fully shown; compare IOnWindowShow.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowShown {
    void OnWindowShown();
  }
}
