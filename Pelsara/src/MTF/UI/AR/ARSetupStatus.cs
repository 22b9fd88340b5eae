/*
 * Setup states for AR surface placement: searching for a surface, needing a bigger one, or found.
 */
namespace Pelsara.MTF.UI.AR {
    public enum ARSetupStatus {
        FindSurface,
        FindBiggerSurface,
        FoundSurface
    }
}
