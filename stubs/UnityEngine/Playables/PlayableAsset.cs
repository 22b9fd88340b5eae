// Stand-in for Unity's UnityEngine.Playables.PlayableAsset and PlayableBinding (engine: not rebuilt): an asset a
// PlayableDirector plays, with its length and the outputs its bindings are keyed by.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0d;
        public virtual IEnumerable<PlayableBinding> outputs { get { yield break; } }
    }

    public struct PlayableBinding
    {
        public Object sourceObject { get; set; }
    }
}
