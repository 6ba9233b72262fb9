// Stand-in for UnityEngine.AnimatorOverrideController (engine stand-in): a controller that swaps some
// of its base controller's clips for others.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private RuntimeAnimatorController m_base;
        private readonly Dictionary<AnimationClip, AnimationClip> m_overrides = new Dictionary<AnimationClip, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_base; }
            set { m_base = value; m_overrides.Clear(); }
        }

        public int overridesCount { get { return m_base != null ? m_base.animationClips.Length : 0; } }

        /// <summary>Each base clip with its override (null when it is not overridden).</summary>
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            // A null list throws NullReferenceException in this stub, unlike Unity, which throws
            // ArgumentNullException before it touches the list.
            overrides.Clear();
            if (m_base == null)
            {
                return;
            }
            foreach (AnimationClip clip in m_base.animationClips)
            {
                AnimationClip over;
                m_overrides.TryGetValue(clip, out over);
                overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(clip, over));
            }
        }

        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            // A null list throws NullReferenceException here, where Unity checks first and throws
            // ArgumentNullException.
            foreach (KeyValuePair<AnimationClip, AnimationClip> pair in overrides)
            {
                if (pair.Key == null)
                {
                    continue;
                }
                if (pair.Value == null)
                {
                    m_overrides.Remove(pair.Key);
                }
                else
                {
                    m_overrides[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>The base clips, each replaced by its override.</summary>
        public override AnimationClip[] animationClips
        {
            get
            {
                if (m_base == null)
                {
                    return new AnimationClip[0];
                }
                AnimationClip[] clips = (AnimationClip[])m_base.animationClips.Clone();
                for (int i = 0; i < clips.Length; i++)
                {
                    AnimationClip over;
                    if (m_overrides.TryGetValue(clips[i], out over))
                    {
                        clips[i] = over;
                    }
                }
                return clips;
            }
        }
    }
}
