/*
 * Callback for components that react to a Facebook login.
 */
namespace Pelsara.MTF.Social.Facebook {
  public interface IOnFacebookLogin {
    void OnFacebookLogin();
  }
}
