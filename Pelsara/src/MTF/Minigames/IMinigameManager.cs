/*
 * Lets callers restart or exit the running minigame.
 */
namespace Pelsara.MTF.Minigames {
  public interface IMinigameManager {
    void Restart ();
    void Exit ();
  }
}
