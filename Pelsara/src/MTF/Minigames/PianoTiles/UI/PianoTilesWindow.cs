using Pelsara.MTF.UI.Minigames;

namespace Pelsara.MTF.Minigames.PianoTiles.UI
{
    /// <summary>
    /// Overlay for piano tiles: the tiles take their own taps; the window shows the score and
    /// answers the continue offer and the end.
    /// </summary>
    public class PianoTilesWindow : MinigameWindow<PianoTilesManager>
    {
        protected override MinigameID MinigameID => MinigameID.PianoTiles;
    }
}
