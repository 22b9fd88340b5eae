// Stand-in for Unity's UnityEngine.Timeline assets (engine package: not rebuilt): a time line of a fixed length whose
// tracks are the outputs a director binds objects to; an animation track keeps its offsets.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        public double fixedDuration;
        [SerializeField] List<TrackAsset> tracks = new List<TrackAsset>();

        public override double duration => fixedDuration;
        public override IEnumerable<PlayableBinding> outputs => tracks.Select(t => new PlayableBinding { sourceObject = t });
    }

    public class TrackAsset : PlayableAsset
    {
    }

    public class AnimationTrack : TrackAsset
    {
        public bool applyOffsets;
        public Vector3 position = Vector3.zero;
        public Quaternion rotation = Quaternion.identity;
    }
}
