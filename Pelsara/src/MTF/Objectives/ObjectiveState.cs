/*
 * Whether an objective is in progress or complete; InProgress is default.
 */
namespace Pelsara.MTF.Objectives {
  	public enum ObjectiveState {
      InProgress,
			Complete
		}
}
