/*
 * Callback invoked after a window has become hidden; compare IOnWindowHide.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowHidden {
    void OnWindowHidden();
  }
}
