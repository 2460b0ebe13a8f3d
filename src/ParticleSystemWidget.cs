/*
 * Applies color, sorting order and play or stop state to every ParticleSystem under this object,
 * including the inactive children found in Awake.
 */
using UnityEngine;

namespace jalvoLia
{
    public class ParticleSystemWidget : MonoBehaviour
    {
        public ParticleSystem[] particleSystems;
        public ParticleSystemRenderer[] particleSystemRenderers;

        /// <summary>
        /// Last color applied. Because it starts at Color.clear, a first call to
        /// SetColor(Color.clear) returns early and changes nothing.
        /// </summary>
        protected Color _cacheColor = Color.clear;
        private void Awake()
        {
            particleSystems = transform.GetComponentsInChildren<ParticleSystem>(true);
            particleSystemRenderers = transform.GetComponentsInChildren<ParticleSystemRenderer>(true);
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="color"></param>
        public void SetColor(Color color)
        {
            if (color == _cacheColor)
            {
                return;
            }
            _cacheColor = color;
            for (int i = 0; i < particleSystems.Length; i++)
            {
                var main = particleSystems[i].main;
                main.startColor = color;
                var colorOverLifetimeModule = particleSystems[i].colorOverLifetime;
                colorOverLifetimeModule.color = color;

                // Besides the module defaults, particles already alive are recolored: they are
                // copied out, given the new start color, and written back.
                ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystems[i].particleCount];
                int count = particleSystems[i].GetParticles(particles);
                for (int j = 0; j < count; j++)
                {
                    particles[j].startColor = color;
                }
                particleSystems[i].SetParticles(particles, count);
            }
        }

        public void SetOrderInLayer(int order)
        {
            // Adds to the current sorting order rather than setting it, so two calls with 1 raise
            // it by 2. Renderers are indexed by the particle system loop, so the renderer array
            // needs at least as many entries as the particle system array.
            for (int i = 0; i < particleSystems.Length; i++)
            {
                ParticleSystemRenderer psRenderer = particleSystemRenderers[i];
                psRenderer.sortingOrder += order;
            }
        }

        public void Play()
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                // Only idle systems are started, so a running one is not restarted.
                if (!particleSystems[i].isPlaying)
                {
                    particleSystems[i].Play();
                }
            }
        }


        public void Stop()
        {
            for (int i = 0; i < particleSystems.Length; i++)
            {
                if (!particleSystems[i].isStopped)
                {
                    particleSystems[i].Stop();
                }
            }
        }
    }
}
