// Stand-in for the engine's ParticleSystem: play state over its duration on the stand-in's clock, no particles drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        private float m_StartTime = -1f;

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_StartTime = Time.time; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_StartTime = -1f; }
    }
}
