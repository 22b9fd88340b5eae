 /*
  * Basketball shooting mode, Single or Multi; Single is the zero default.
  */
 namespace Pelsara.MTF.Minigames.Basketball {

	 public enum ShootMode {
		Single,
		Multi
	}

}
