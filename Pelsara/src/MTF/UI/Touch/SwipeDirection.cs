namespace Pelsara.MTF.UI.Touch {
    //Determines all possible directions a swipe can go
    public enum SwipeDirection {
        /// <summary>
        /// None is zero, so an unset SwipeDirection means no swipe.
        /// </summary>
        None,
        Left,
        Right,
        Down,
        Up
    } //End of an SwipeDirection
}
