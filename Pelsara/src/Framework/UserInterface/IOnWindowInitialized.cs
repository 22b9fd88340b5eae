/*
 * Callback invoked with the Window once it has been initialized.
 */
namespace Pelsara.Framework.UserInterface {
  public interface IOnWindowInitialized {
    void OnWindowInitialized(Window window);
  }
}
