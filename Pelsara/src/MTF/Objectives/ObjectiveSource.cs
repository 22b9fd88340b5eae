/*
 * Where an objective comes from: career path, daily challenge or achievement.
 */
namespace Pelsara.MTF.Objectives {
	public enum ObjectiveSource {
		CareerPath,
		DailyChallenge,
		Achievement
	}
}
