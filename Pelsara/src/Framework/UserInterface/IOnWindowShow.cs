/*
 * Callback for when a window begins showing; compare IOnWindowShown.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowShow {
    void OnWindowShow();
  }
}
