// Stand-in for UnityEngine.Animation (legacy, engine stand-in): named clips; a played clip counts as
// playing for its length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        private float m_playingUntil = float.NegativeInfinity;

        public void AddClip(AnimationClip clip, string newName) { m_clips[newName] = clip; }

        public AnimationClip GetClip(string name) { AnimationClip clip; return m_clips.TryGetValue(name, out clip) ? clip : null; }

        /// <summary>
        /// The play mode and the clip's wrap mode are ignored: playing ends after one clip length,
        /// while Unity keeps a looping clip playing.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationClip clip = GetClip(animation);
            if (clip == null)
            {
                return false;
            }
            m_playingUntil = Time.time + clip.length;
            return true;
        }

        public void Stop() { m_playingUntil = float.NegativeInfinity; }

        public bool isPlaying { get { return Time.time < m_playingUntil; } }
    }
}
