// Stand-in for the engine's ParticleSystem: no particles drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public void Play() { Play(true); }
        public void Play(bool withChildren) { }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { }
    }
}
