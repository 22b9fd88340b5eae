/*
 * Callback for components that react to a Facebook logout.
 */
namespace Pelsara.MTF.Social.Facebook {
  public interface IOnFacebookLogout {
    void OnFacebookLogout();
  }
}
