/*
 * Moves a thunder bullet straight up until it passes the top edge or hits something. A hit spawns
 * a ThunderBombBullet at its position with the same attack and the stored net scale, plays the fu7
 * sound and cleans this bullet. Callers set values with SetProperty and then call OnStart, which
 * turns _speed into the upward velocity.
 */
using UnityEngine;


namespace jalvoLia
{
    /// <summary>
    /// thunder
    /// </summary>
    public class ThunderBullet : Bullet
    {
        /// <summary>
        /// 宽度的一半
        /// </summary>
        private float _wideHalf = 0;

        /// <summary>
        /// bomb scale
        /// </summary>
        private float _netScale = 0;


        private void Awake()
        {
            AwakeInit();
            // Pixel width over 100 gives world units; e.g. 48 px gives a half width of 0.24, so
            // the bullet is removed once y reaches 9.84.
            var wide = _renderers[0].sprite.textureRect.width / 100;
            _wideHalf = wide / 2;
        }


        // Update is called once per frame
        void Update()
        {
            if (isDirty == false)
            {                
                Moving();
            }         
        }


        private void Moving()
        {
            var pos = _curMoveSpeed * Time.deltaTime;
            _tran.localPosition += pos;
            if (_tran.localPosition.y >= 9.6f + _wideHalf)
            {                                
                Clean();
                return;
            }
        }


        public void OnStart()
        {
            // Must follow SetProperty; the velocity is straight up regardless of rotation.
            _curMoveSpeed = Vector2.up * _speed;      
        }


        public void SetProperty(float atk,float scale,float netScale,float speed)
        {
            if(_atk != atk)
            {
                _atk = atk;
            }
            _speed = speed;

            if(_tran.localScale.x != scale)
            {
                _tran.localScale = Vector2.one * scale;
            }
            // _netScale is not applied to this bullet; it is kept for the blast spawned in
            // Bombing.
            _netScale = netScale;
        }

        #region logic
        /// <summary>
        /// 碰撞结算
        /// </summary>
        /// <param name="ballValue"></param>
        public override void OnTriggerLogic(float ballValue = 0)
        {
            // The blast is spawned before Clean, while _tran still holds the hit position.
            Bombing();
            Singleton<AudioManager>.Instance.PlaySpeciSound("fu7");
            Clean();
        }


        /// <summary>
        /// 爆炸
        /// </summary>
        private void Bombing()
        {
            //bomb in field
            var bullet = Singleton<BulletManager>.Instance.Spawn<ThunderBombBullet>(BulletType.ThunderBomb,
                "GameObject/Bullet/ThunderBombBullet");
            // The blast takes _netScale rather than this bullet's scale, and is positioned after
            // SetProperty has started its animation.
            bullet.SetProperty(_atk, _netScale);
            bullet.tran.localPosition = _tran.localPosition;
        }
        #endregion 
    }
}
