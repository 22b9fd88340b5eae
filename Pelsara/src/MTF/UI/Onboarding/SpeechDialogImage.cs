/*
 * Expression image for an onboarding speech dialog, either smile or big smile.
 */
namespace Pelsara.MTF.UI.Onboarding {
    public enum SpeechDialogImage {
        Smile,
        BigSmile
    }
}
