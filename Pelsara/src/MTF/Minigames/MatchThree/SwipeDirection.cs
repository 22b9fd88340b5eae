 /*
  * Swipe directions in clockwise order, starting at Left.
  */
 namespace Pelsara.MTF.Minigames.MatchThree {
	 public enum SwipeDirection {
		 Left,
		 Up,
		 Right,
		 Down
	 }
}
