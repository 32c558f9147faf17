// A plain stand-in for the Unity engine, not a rebuild of it: timelines are named assets that a
// director plays; playing one prints its name.
using System;

namespace UnityEngine.Playables
{
    public class PlayableAsset : ScriptableObject
    {
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset;

        public void Play()
        {
            Console.WriteLine("[timeline] " + playableAsset.name);
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : UnityEngine.Playables.PlayableAsset
    {
    }
}
