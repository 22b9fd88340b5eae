/*
 * Callback invoked after Facebook scores have been loaded.
 */
namespace Pelsara.MTF.Social.Facebook {
  public interface IOnFacebookScoresLoaded {
    void OnFacebookScoresLoaded();
  }
}
