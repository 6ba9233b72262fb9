// Stand-in for UnityEngine.ParticleSystem (engine stand-in): whether it loops, how long one cycle
// lasts; stopping ends emission (isEmitting), which nothing here shows.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;

        public bool isEmitting { get; private set; } = true;

        public void Stop(bool withChildren = true) { isEmitting = false; }
    }
}
