/*
 * Minigame lifecycle states, from waiting to play through ended.
 */
namespace Pelsara.MTF.Minigames {
	public enum MinigameState {
    WaitingToPlay,
    Playing,
    Paused,
    EndedAndWaitingToContinue,
    Ended
  }
}
