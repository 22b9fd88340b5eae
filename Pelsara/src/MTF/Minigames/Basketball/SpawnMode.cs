 /*
  * Where objects spawn: in the middle, within a range, or in slots.
  */
 namespace Pelsara.MTF.Minigames.Basketball {

	 public enum SpawnMode {
		 Middle,
		 Range,
		 Slots
	 }

 }
