/*
 * Drives one particle effect that either destroys itself or returns to the EffectManager pool
 * after deathtimer seconds. Awake caches its ParticleSystem and child renderers and, unless
 * isDestroy is set, registers it with EffectManager under effectOrder. Clean stops and deactivates
 * the effect so EffectManager.GetEffect can hand it out again.
 */
using UnityEngine;
namespace jalvoLia
{
    public class EffectBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Lifetime in seconds, counted by _timer in Update. Clean resets the count, and Destroy
        /// ends it.
        /// </summary>
        public float deathtimer = 10f;
        private float _timer;

        public bool isDestroy;

        public string effectOrder;
        public Transform Tran;

        private ParticleSystem _particleSystem;

        private ParticleSystemRenderer[] _renderers;
        private SpriteRenderer[] _sprRenderers;
        private int _parentOrder;


        void Awake()
        {
            Tran = this.transform;
            _particleSystem = this.GetComponent<ParticleSystem>();
            _renderers = GetComponentsInChildren<ParticleSystemRenderer>();
            _sprRenderers = GetComponentsInChildren<SpriteRenderer>();
            // Effects marked isDestroy are never pooled, because they are destroyed rather than
            // reused.
            if (!isDestroy)
            {
                EffectManager.Instance.Add(effectOrder, this);
            }
        }

        void Start()
        {
            
        }


        // Update is called once per frame
        void Update()
        {
            _timer += Time.deltaTime;
            if (_timer >= deathtimer)
            {
                if (isDestroy)
                {
                    Destroy(this.gameObject);
                }
                else
                {
                    Clean();
                }
            }
        }

        public void SetParent(Transform parent)
        {
            this.transform.SetParent(parent);
            // Sorting orders shift by the change in parent z, so they always sit at their authored
            // values plus the current parent's z truncated to int. E.g. a first parent at z 5
            // gives order 5 and adds 5 to every renderer. Moving to a parent at z 3 then gives
            // order -2, leaving them at +3.
            int order = (int)parent.localPosition.z - _parentOrder;
            _parentOrder += order;
            if (_renderers != null)
            {
                for (int i = 0; i < _renderers.Length; i++)
                {
                    _renderers[i].sortingOrder += order;
                }
            }
            if (_sprRenderers != null)
            {
                for (int i = 0; i < _sprRenderers.Length; i++)
                {
                    _sprRenderers[i].sortingOrder += order;
                }
            }
        }

        public void Clean()
        {
            Stop();
            _timer = 0;
            this.gameObject.SetActive(false);
        }

        public void Stop()
        {
            if (_particleSystem != null)
            {
                _particleSystem.Stop(true);
            }
        }

        public void Pause()
        {
            if (_particleSystem != null)
            {
                _particleSystem.Pause(true);
            }
        }
        public void Play()
        {
            if (_particleSystem != null)
            {
                // Rewinding to 0 restarts the effect from the beginning instead of resuming a
                // paused run.
                _particleSystem.time = 0;
                _particleSystem.Play(true);
            }
        }

        public Transform GetSpriteRenderer(int index)
        {
            // Throws if index falls outside the cached child SpriteRenderer array.
            return _sprRenderers[index].transform;
        }
    }
}
