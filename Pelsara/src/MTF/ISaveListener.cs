/*
 * Hook invoked on a listener before a save happens.
 */
namespace Pelsara.MTF {
  public interface ISaveListener {
    void OnBeforeSave();
  }
}
