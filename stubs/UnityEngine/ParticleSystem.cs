// Stand-in for Unity's UnityEngine.ParticleSystem (the engine cannot be had here): a blank system that never emits
// a particle; isPlaying and isStopped follow Play, Pause and Stop, and the modules keep the colours set through them.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private Color _startColor = Color.white;
        private Color _colorOverLifetime = Color.white;

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxGradient startColor
            {
                get { return _system._startColor; }
                set { _system._startColor = value.color; }
            }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxGradient color
            {
                get { return _system._colorOverLifetime; }
                set { _system._colorOverLifetime = value.color; }
            }
        }

        public struct Particle
        {
            public Color32 startColor { get; set; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(this); }
        }

        public bool isPlaying { get; private set; }

        public bool isStopped { get; private set; } = true;

        /// <summary>
        /// Neither Play nor the player loop ever advances this value. In Unity it counts the
        /// playback time of a playing system.
        /// </summary>
        public float time { get; set; }

        public int particleCount
        {
            get { return 0; }
        }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            isStopped = false;
        }

        public void Pause(bool withChildren = true)
        {
            isPlaying = false;
        }

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            isStopped = true;
        }

        /// <summary>
        /// Leaves the array untouched and reports no particles. Unity copies the live particles
        /// into it and returns their count.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            return 0;
        }

        /// <summary>
        /// Ignores both arguments, whereas Unity would replace the system's live particles.
        /// </summary>
        public void SetParticles(Particle[] particles, int size)
        {
        }
    }
}
