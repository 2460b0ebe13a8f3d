/*
 * Pooled projectile base: a bullet is in use while isDirty is false, and free for reuse once Clean
 * has moved it to the shared hide position and set isDirty. stayPos records the last local
 * position every frame and again just before hiding.
 */
using UnityEngine;

namespace jalvoLia
{
    public class Bullet : MonoBehaviour
    {
        public bool isDirty;
        public BulletType type;
        public Vector3 stayPos;

        protected Transform _tran;
        protected float _atk;
        protected float _speed;
        protected Vector3 _curMoveSpeed;
        protected SpriteRenderer[] _renderers;

        public float atk => _atk;
        public Transform tran => _tran;

        /// <summary>
        /// Must run before Init, Clean or SetParent, since they all use the cached transform or
        /// renderer array.
        /// </summary>
        public void AwakeInit()
        {
            _tran = transform;
            _renderers = GetComponentsInChildren<SpriteRenderer>();
        }

        public virtual void Init()
        {
            isDirty = false;
            stayPos = _tran.localPosition;
        }

        private void LateUpdate()
        {
            stayPos = _tran.localPosition;
        }

        public virtual void OnTriggerLogic(float ballValue = 0)
        {

        }

        public virtual void Clean()
        {
            stayPos = _tran.localPosition;
            _tran.localPosition = GameGlobalData.GameItemHidePos;
            isDirty = true;
        }

        public virtual void SetParent(Transform parent)
        {
            _tran.SetParent(parent);

            // The truncated parent z becomes a sorting offset added to every child sprite; a
            // parent at z 3.7 adds 3 to each sortingOrder.
            int layer = (int)(parent.localPosition.z);

            for (int i = 0; i < _renderers.Length; i++)
            {
                SpriteRenderer spr = _renderers[i];
                spr.sortingOrder += layer;
            }
        }

        public virtual void PlaySound()
        {
        }
    }
}
