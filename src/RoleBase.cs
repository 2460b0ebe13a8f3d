/*
 * Base for player-side actors that own a shooter. It caches the transform, the ShooterPos child
 * and all child sprites. It reparents the actor, shifts sprite sorting orders, and creates or
 * reuses a shooter from shooter settings. InitAwake must run before Init or SetShooter, because
 * both use the cached references.
 */
using UnityEngine;

namespace jalvoLia
{
    public class RoleBase : MonoBehaviour
    {
        #region Public Variables

        public GameObject objFire;

        #endregion

        #region Protected Variables

        protected Transform _tran;
        protected Shooter _shooter;
        protected Transform _shooterTran;
        protected SpriteRenderer[] _renderers;

        #endregion

        #region Public Properties

        public Transform tran { get { return _tran; } }

        #endregion

        #region Protected Methods

        protected void InitAwake()
        {
            _tran = transform;
            _shooterTran = _tran.Find("ShooterPos");
            _renderers = GetComponentsInChildren<SpriteRenderer>(true);
        }

        #endregion

        /// <summary>
        /// 初始化角色
        /// </summary>
        /// <param name="vo">玩家数据</param>
        /// <param name="parent">父节点</param>
        public virtual void Init(PlayerVO vo, Transform parent)
        {
            name = vo.name;
            SetParent(parent);
            GameUtils.InitTranLocal(_tran);
        }
        /// <summary>
        /// 设置装备
        /// </summary>
        public virtual void SetShooter(ShooterVO vo, bool isChange = false)
        {
            // A new shooter is built when there is none or a change is forced, since the shooter
            // type may differ. Otherwise the existing shooter is refilled from the new settings.
            if (_shooter == null || isChange)
            {
                _shooter = ShooterManager.Instance.Spawn(vo, _shooterTran);
            }
            else
            {
                _shooter.Reset(vo);
            }
        }
        /// <summary>
        /// 设置是否射击
        /// </summary>
        public virtual void SetShooting(bool isShooting)
        {

        }
        /// <summary>
        /// 设置父节点
        /// </summary>
        protected virtual void SetParent(Transform parent, int orderInLayer = -1)
        {
            if (parent != null)
            {
                _tran.SetParent(parent);
            }
            // An explicit order wins; otherwise the parent's local z is used, so a z of 3 adds 3
            // to every sprite. The value is added, not assigned, so repeated calls accumulate.
            int order = orderInLayer < 0 ? (parent != null ? (int)parent.localPosition.z : 0) : orderInLayer;
            for (int i = 0; i < _renderers.Length; i++)
            {
                SpriteRenderer renderer = _renderers[i];
                renderer.sortingOrder += order;
            }
        }
    }
}
