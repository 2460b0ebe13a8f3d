/*
 * Base component for ball-like obstacles, with lifecycle hooks that subclasses override. It holds
 * state shared by subclasses: cached transform and body, hit and bomb effects, the ball data, the
 * remaining hit count and the dead flag. Most hooks are empty here.
 */
using UnityEngine;

namespace jalvoLia
{
    public class BarrierBase : MonoBehaviour
    {
        /// <summary>
        /// Tag names, presumably compared against the tags of colliding objects.
        /// </summary>
        protected const string TAG_WALLTOP = "WallTop";
        protected const string TAG_WALLLEFT = "WallLeft";
        protected const string TAG_WALLRIGHT = "WallRight";
        protected const string TAG_WALLBUTTOM = "WallButtom";
        protected const string TAG_PLAYER = "Player";// 玩家
        protected Transform _tran;
        protected bool _isCanHit;
        protected bool _isDie;
        protected HitEffect _hitEffect;
        protected BombEffect _bombEffect;
        protected Rigidbody2D _rig2D;
        protected BallVO _ballVO;
        /// <summary>
        /// Remaining hit points. A subclass subtracts damage from this and treats zero or less as
        /// destroyed.
        /// </summary>
        protected float _hitCount;
        public BallVO GetBallVO
        {
            // Returns null until InitState has stored ball data.
            get
            {
                return _ballVO;
            }
        }

        /// <summary>
        /// Not a Unity message, so a subclass must call it, usually from its Awake, before
        /// SetParent or Dying use _tran.
        /// </summary>
        protected void AwakeInit()
        {
            _tran = this.transform;
            _rig2D = GetComponent<Rigidbody2D>();
            _hitEffect = new HitEffect();
            _bombEffect = new BombEffect();
        }

        public virtual void SetParent(Transform parent)
        {
            _tran.SetParent(parent);
        }

        public virtual void Spawn(BallVO ballVO)
        {
        }

        public virtual void Divide(BallVO vo)
        {

        }

        protected virtual void InitState(BallVO ballVO)
        {
            _ballVO = ballVO;
        }

        protected virtual void Showing()
        {
        }

        protected virtual void Falling()
        {
        }

        protected virtual void Moving()
        {
        }

        protected virtual void Hitting(Vector2 pos)
        {
        }

        protected virtual void Hitting(Vector2 pos, Bullet bullet)
        {
        }

        /// <summary>
        /// Marks the barrier dead before hiding its GameObject, so later hit checks on _isDie skip
        /// it.
        /// </summary>
        protected virtual void Dying()
        {
            _isDie = true;
            _tran.gameObject.SetActive(false);
        }

        protected virtual void Destroying()
        {
        }

        public virtual void Stopping(bool active)
        {

        }

        public virtual void Clean()
        {

        }

        public virtual void Pause()
        {

        }


        public virtual void Continue()
        {

        }
    }
}
