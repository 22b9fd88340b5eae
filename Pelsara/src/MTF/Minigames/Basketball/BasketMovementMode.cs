 /*
  * Basket motion patterns, from None to a fast rotating ellipse.
  */
 namespace Pelsara.MTF.Minigames.Basketball {
	 public enum BasketMovementMode {
		 None,
		 HorizontalSmall,
		 HorizontalBig,
		 ElipsoidSlow,
		 ElipsoidFast,
		 ElipsoidFastRotating
	 }

}
