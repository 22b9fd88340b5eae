using System.Collections;
using UnityEngine.Playables;

namespace Pelsara.MTF.Timelines
{
  public static class PlayableDirectorExtensions
  {
    /// <summary>
    /// Waits while the director plays. With untilEndTime the wait also ends once the time reaches
    /// the end, so a director that holds its last frame (and so keeps playing) ends it too.
    /// </summary>
    public static IEnumerator WaitFor(this PlayableDirector director, bool untilEndTime = false)
    {
      while (director != null && director.state == PlayState.Playing
        && !(untilEndTime && director.time >= director.duration))
        yield return null;
    }
  }
}
