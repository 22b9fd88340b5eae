 /*
  * Special effect a gem carries, from none to color bomb.
  */
 namespace Pelsara.MTF.Minigames.MatchThree {
	 public enum GemBonus {
		 None,
		 LineClearHorizontal,
		 LineClearVertical,
		 Bomb,
		 ColorBomb
	 }
 }
