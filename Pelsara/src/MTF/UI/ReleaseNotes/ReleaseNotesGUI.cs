using Pelsara.MTF.General;

namespace Pelsara.MTF.UI.ReleaseNotes
{
    /// <summary>
    /// The release notes screen; it exists only while the notes are on screen, and banners stay
    /// blocked meanwhile. The game ships no release notes, so nothing creates it.
    /// </summary>
    public class ReleaseNotesGUI : SingletonBehaviour<ReleaseNotesGUI>
    {
    }
}
