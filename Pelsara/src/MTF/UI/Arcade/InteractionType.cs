/*
 * Distinguishes an arcade entry that plays a minigame from one that installs an app.
 */
namespace Pelsara.MTF.UI.Arcade {
    public enum InteractionType {
        PlayMinigame,
        InstallApp
    }
}
