 /*
  * The five gem colors used on the match-three board.
  */
 namespace Pelsara.MTF.Minigames.MatchThree {
	 public enum GemColor {
		 Blue,
		 Green,
		 Orange,
		 Pink,
		 Yellow
	 }
}
