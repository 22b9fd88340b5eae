/*
 * Vertical placement of an onboarding speech dialog: top, middle or bottom.
 */
namespace Pelsara.MTF.UI.Onboarding {
    public enum SpeechDialogLocation {
        Top,
        Middle,
        Bottom
    }
}
