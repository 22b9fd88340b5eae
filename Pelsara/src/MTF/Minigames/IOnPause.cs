/*
 * Notified of pause changes; the flag gives the new paused state.
 */
namespace Pelsara.MTF.Minigames {
  public interface IOnPause {
    void OnPause(bool isPaused);
  }
}
