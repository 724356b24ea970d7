// Stand-in for the Spine runtime (Spine, Spine.Unity). The skeleton's art is missing, so this is a
// blank placeholder skeleton whose every animation lasts 1 s; the state really plays, loops and
// raises Complete.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skin { }

    public class TrackEntry
    {
        internal readonly string m_Name;
        internal readonly bool m_Loop;
        internal float m_Time, m_EmptyAfter = -1;

        internal TrackEntry(string name, bool loop)
        {
            m_Name = name;
            m_Loop = loop;
        }

        public override string ToString() => m_Name;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        const float Duration = 1;
        readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => m_Tracks[trackIndex] = new TrackEntry(animationName, loop);

        /// <summary>The track is empty after mixDuration seconds.</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            if (mixDuration <= 0 || !m_Tracks.TryGetValue(trackIndex, out var entry))
            {
                m_Tracks.Remove(trackIndex);
                return null;
            }
            entry.m_EmptyAfter = entry.m_Time + mixDuration;
            return entry;
        }

        public void ClearTracks() => m_Tracks.Clear();

        public TrackEntry GetCurrent(int trackIndex) => m_Tracks.TryGetValue(trackIndex, out var entry) ? entry : null;

        /// <summary>Advances every track; Complete is raised at the end of each play or loop.</summary>
        public void Update(float delta)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(m_Tracks))
            {
                var entry = pair.Value;
                float before = entry.m_Time;
                entry.m_Time += delta;
                if (entry.m_EmptyAfter >= 0 && entry.m_Time >= entry.m_EmptyAfter)
                {
                    m_Tracks.Remove(pair.Key);
                    continue;
                }
                if (entry.m_Loop ? (int)(entry.m_Time / Duration) > (int)(before / Duration) : before < Duration && entry.m_Time >= Duration)
                {
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        AnimationState m_State;

        public float timeScale = 1;
        public SpriteMaskInteraction maskInteraction;

        public AnimationState AnimationState => m_State ??= new AnimationState();

        void Update() => AnimationState.Update(Time.deltaTime * timeScale);
    }
}
