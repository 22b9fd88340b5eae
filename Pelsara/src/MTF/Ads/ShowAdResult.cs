/*
 * Outcome of showing an ad; Error is the zero default.
 */
namespace Pelsara.MTF.Ads {
	public enum ShowAdResult{ 
    Error, 
    Closed, 
    Rewarded 
  }
}
