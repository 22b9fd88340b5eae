namespace Pelsara.MTF.Player.Achievements {
	/// <summary>
	/// Two GPGS and two ITunes entries. GPGSPelsara is the zero value and the default.
	/// </summary>
	public enum AchievementIDSource {
    GPGSPelsara,
    ITunesPelsara,
    GPGSJalrivia,
    ITunesJalrivia
  }
}
