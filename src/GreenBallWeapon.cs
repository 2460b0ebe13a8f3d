/*
 * Green-ball weapon that animates its bullet sprite. While idle it pulses between scales 0.17 and
 * 0.2. After every shot it regrows from 0.05 to 0.2 over the weapon's fire distance, then returns
 * to the idle pulse.
 */
using DG.Tweening;
using UnityEngine;

namespace jalvoLia
{
    public class GreenBallWeapon : Weapon
    {
        #region Public Variables
        public Transform tranBullet;     
        #endregion

        #region Private Variables
        private float _distance;
        private Vector2 _scaleFrom = Vector2.one * 0.05f;
        private Vector2 _scaleTo = Vector2.one * 0.2f;
        private Vector2 _originScale = Vector2.one * 0.17f;
        #endregion

        private void Awake()
        {
            InitAwake();
        }

        public override void Init(int index, PlayerVO vo, Transform parent)
        {
            base.Init(index, vo, parent);
            _distance = vo.weapons[index].FireDistance;
            TranBulletIdel();
        }

        protected override void OnComplete()
        {
            base.OnComplete();
            TranBulletScale();
        }

        #region Private Methods

        void TranBulletIdel()
        {
            // Killing running tweens first keeps the idle and regrow animations from acting on the
            // scale at the same time. SetLoops(-1, Yoyo) makes the pulse repeat forward and back
            // without end.
            tranBullet.DOKill(false);
            tranBullet.localScale = _originScale;
            tranBullet.DOScale(_scaleTo, 0.1f).SetLoops(-1, LoopType.Yoyo);
        }

        void TranBulletScale()
        {
            tranBullet.DOKill(false);
            tranBullet.localScale = _scaleFrom;
            tranBullet.DOScale(_scaleTo, _distance).OnComplete(TranBulletIdel);
        }

        #endregion

    }
}
