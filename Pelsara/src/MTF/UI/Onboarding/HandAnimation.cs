/*
 * Gesture animations an onboarding hand can play, with None meaning no hand animation.
 */
namespace Pelsara.MTF.UI.Onboarding {
    public enum HandAnimation {
        None,
        Click,
        Rub,
        DragUp,
        ScrollRight,
        DragRight,
        Tap,        
        ScrollLeft
    }
}
