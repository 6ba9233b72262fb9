// Stand-in for UnityEngine.RuntimeAnimatorController (engine stand-in): holds the controller's clips.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] m_clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips { get { return m_clips; } }
    }
}
