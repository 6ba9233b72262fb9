// Stand-in for UnityEngine.ParticleSystem (engine stand-in): whether it loops, how long one cycle
// lasts; stopping only ends emission, which nothing here shows.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;

        public void Stop(bool withChildren = true) { }
    }
}
