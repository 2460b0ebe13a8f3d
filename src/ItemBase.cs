/*
 * Base for pickups that drift around the play area and give the player a timed effect. Init places
 * the item, aims it randomly and starts a 10 s auto-kill timer, and the icon blinks during the
 * last 3 s. Update moves the item each frame unless paused, the top and side walls reflect it, and
 * the bottom wall sends it to the top. On player contact it either refreshes the same-class item
 * already in PlayerManager.ItemsInEffect and cleans itself, or applies OnTouchPlayer, hides and
 * runs a 6 s effect timer that ends in OnTimeOut and Clean.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using PureMVC.Interfaces;

namespace jalvoLia
{
    /// <summary>
    ///  <br>道具</br>
    ///  <br>实现接口 </br>
    ///  <br> * 道具初始化 </br>
    ///  <br> * 触碰到玩家逻辑 </br>
    ///  <br> * 暂停 </br>
    ///  <br> * 继续 </br>
    ///  <br> * 清除 </br>
    /// </summary>
    public abstract class ItemBase : GameItem
    {
        protected const string TAG_WALLTOP = "WallTop";
        protected const string TAG_WALLLEFT = "WallLeft";
        protected const string TAG_WALLRIGHT = "WallRight";
        protected const string TAG_WALLBUTTOM = "WallButtom";
        protected const string TAG_PLAYER = "Player";
        public Color CDLineColor;
        public Sprite ItemIconSprite;
        /// <summary>
        /// Listeners are removed in Clean, so subscribers must attach again for each pickup.
        /// </summary>
        public EventItemCountDownUpdate EventItemCountDownUpdate = new EventItemCountDownUpdate();
        public EventItemTimeOut EventItemTimeOut = new EventItemTimeOut();

        protected Vector3 _originMoveSpeed;     //初始速度
        protected Vector3 _curMoveSpeed;        //当前速度
        protected Timer _closeTimer;            //关闭计时器
        protected Timer _autoKillTimer;         //自动死亡计时器    
        protected bool _isAffectingPlayer;      //道具是否生效中
        protected bool _isPaused;               //是否暂停
        /// <summary>
        /// The unrotated velocity is 2.5 units per second along +y, and every direction change
        /// rebuilds the current velocity from it.
        /// </summary>
        protected Vector2 _moveSpeed = Vector2.up * 2.5f;  //移动速度
        /// <summary>
        /// Init aims between -60 and 59 degrees from up, because the integer maximum is exclusive.
        /// </summary>
        protected int _initDirectAngle = 60;    //初始弹射角度
        protected float _blinkPeriod = 0.17f;   //闪烁频率
        protected SpriteRenderer _icon;  //图标显示
        protected Player _target;

        protected CoinManager.Type _type;

        protected virtual void Awake()
        {
            AwakeInit();
            // A child named "Icon" with a SpriteRenderer is required, otherwise Awake throws.
            _icon = transform.Find("Icon").GetComponent<SpriteRenderer>();
        }
        public virtual void Init(Vector3 pos, CoinManager.Type type)
        {
            _type = type;
            this._isDirty = false;
            this._isAffectingPlayer = false;
            _isPaused = false;
            // This reactivates the object, which a previous pickup or Clean deactivated.
            this.SetActive(true);
            _tran.localPosition = pos;
            ChangeDirection(-_initDirectAngle, _initDirectAngle);
            this._autoKillTimer = Timer.Register(10f, Clean, AutoKillUpdate);
            // The number and a comma are appended, so an ExpandVenom drop adds "14,".
            GameGlobalData.DroppedItemTypes += (int)type + ",";
            this.OnInit();
        }
        protected virtual void AutoKillUpdate(float time)
        {
            // The value is treated as elapsed seconds of the 10 s timer. With 1.0 s left,
            // floor(1/0.17) is 5, which is odd, so the icon is hidden, and it flips every 0.17 s.
            time = 10f - time;
            if (time <= 3f)
            {
                int count = Mathf.FloorToInt(time / _blinkPeriod);
                _icon.gameObject.SetActive(count % 2 == 0);
            }
            else
            {
                _icon.gameObject.SetActive(true);
            }
        }
        protected virtual void Update()
        {
            // Movement is applied to the transform position here rather than by physics, so
            // pausing relies on _isPaused.
            if (!_isPaused) Moving();
        }
        protected virtual void OnCollisionEnter2D(Collision2D other)
        {
            // Top and side walls reflect the current velocity about the contact normal.
            if (other.gameObject.CompareTag(TAG_WALLTOP))
            {
                ChangeDirection(other.contacts[0]);
            }
            if (other.gameObject.CompareTag(TAG_WALLLEFT) || other.gameObject.CompareTag(TAG_WALLRIGHT))
            {
                ChangeDirection(other.contacts[0]);

            }
            if (other.gameObject.CompareTag(TAG_WALLBUTTOM))
            {
                // The bottom wall moves the item to y 10.2 at the same x and aims it 120 to 249
                // degrees from up, which is always downward.
                _tran.localPosition = new Vector2(_tran.localPosition.x, 10.2f);
                ChangeDirection(1f);
                OnMoveToTop();
            }
        }
        protected virtual void OnMoveToTop() { }
        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            // Pickups are ignored once the player is dead or the game state is not Gaming.
            if (col.gameObject.CompareTag(TAG_PLAYER) && !GameGlobalData.IsDie && GameGlobalData.GameState == GameState.Gaming)
            {
                //检查道具是否重叠拾取
                var sameItem = Singleton<PlayerManager>.Instance.ItemsInEffect.Find(x => x.GetType() == GetType());
                if (sameItem != null)
                {
                    sameItem.RefreshEffectTime();
                    // This copy never took effect, so its Clean only returns it to the pool.
                    Clean();
                }
                else
                {
                    // The item is registered and flagged before the hook runs, so a later Clean
                    // through StopTimer can undo the effect.
                    Singleton<PlayerManager>.Instance.ItemsInEffect.Add(this);
                    this._isAffectingPlayer = true;
                    _target = col.gameObject.GetComponent<Player>();
                    this.OnTouchPlayer(_target);
                    ApplicationFacade.Instance.SendNotification("BATTLE_GAIN_ITEM", this);
                    this.StartTimer(6f, TimeOut);
                    // The object is hidden but stays in use and in ItemsInEffect until the timeout
                    // or a Clean.
                    SetActive(false);
                    // Cancelling the auto-kill keeps the 10 s timer from cleaning an item whose
                    // effect is running.
                    StopAutoKill();
                }
                //检查局内道具使用
                GameGlobalData.ItemsInCurrentLevel.Add(_type);
            }
        }
        /// <summary>
        /// 计时器超时
        /// </summary>
        protected virtual void TimeOut()
        {
            // ProcessTimeOut runs first so that OnTimeOut still sees _target. It clears
            // _isAffectingPlayer, so the StopTimer inside Clean does not undo the effect a second
            // time.
            ProcessTimeOut();
            Clean();
        }
        protected virtual void ProcessTimeOut()
        {
            this._isAffectingPlayer = false;
            this.EventItemTimeOut.Invoke();
            this.OnTimeOut();
            // _target is cleared only after OnTimeOut, which ItemCoinBullet and ItemSlowPlayer
            // rely on.
            _target = null;
        }
        /// <summary>
        /// 计算每帧移动速度
        /// </summary>
        protected virtual void Moving()
        {
            SetMovingPos(_curMoveSpeed * Time.deltaTime);
        }
        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="pos"></param>
        protected virtual void SetMovingPos(Vector3 pos)
        {
            _tran.localPosition += pos;
        }
        /// <summary>
        /// 暂停
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            // DOPause freezes transform tweens, and both timers are paused alongside the movement
            // flag.
            _tran.DOPause();
            _isPaused = true;
            this.PauseTimer();
            OnPause();
        }
        /// <summary>
        /// 继续
        /// </summary>
        public override void Continue()
        {
            base.Continue();
            _tran.DOPlay();
            _isPaused = false;
            this.ContinueTimer();
            OnContinue();
        }
        /// <summary>
        /// 清除
        /// </summary>
        public override void Clean()
        {
            // If the effect is still running with an unfinished timer, StopTimer undoes it through
            // ProcessTimeOut. EventItemTimeOut therefore still reaches its listeners before they
            // are removed below.
            base.Clean();
            _tran.DOKill();
            SetActive(false);
            this.StopTimer();
            OnClean();
            this.EventItemTimeOut.RemoveAllListeners();
            this.EventItemCountDownUpdate.RemoveAllListeners();
            Singleton<PlayerManager>.Instance.ItemsInEffect.Remove(this);
        }
        public override void SetActive(bool isActive)
        {
            base.SetActive(isActive);
            // Deactivating the GameObject also stops Update and collision callbacks.
            this._tran.gameObject.SetActive(isActive);
        }
        /// <summary>
        /// 在一定范围内改变方向
        /// </summary>
        protected void ChangeDirection(float dir = 1f)
        {
            // The default range of 120 to 249 degrees from up always heads downward, and dir
            // scales the speed.
            this.ChangeDirection(120, 250, dir);
        }
        protected void ChangeDirection(int angleMin, int angleMax, float dir = 1f)
        {
            int randomAngle = Random.Range(angleMin, angleMax);
            this.SetMoveSpeed(Quaternion.Euler(0, 0, randomAngle), _moveSpeed * dir);
        }
        protected void ChangeDirection(ContactPoint2D point)
        {
            Vector2 temp = Vector2.zero;
            Vector2 dir = _tran.TransformDirection(Vector2.up);
            // The reflection decides only the new heading; _moveSpeed is then rotated onto it, so
            // the speed returns to 2.5 regardless of any earlier dir scaling.
            temp = Vector2.Reflect(_curMoveSpeed, point.normal);
            Quaternion forward = Quaternion.FromToRotation(Vector3.up, temp);
            this.SetMoveSpeed(forward, _moveSpeed);
        }
        /// <summary>
        /// 设置移动速度
        /// </summary>
        /// <param name="rotation">旋转</param>
        /// <param name="speed">移动速度</param>
        public void SetMoveSpeed(Quaternion rotation, Vector2 speed)
        {
            // For example, a 90 degree rotation turns (0, 2.5) into (-2.5, 0).
            _curMoveSpeed = rotation * speed;
            _originMoveSpeed = _curMoveSpeed;
        }
        /// <summary>
        /// 开始计时
        /// </summary>
        /// <param name="time">总计时间</param>
        /// <param name="onComplete">计时结束回调</param> 
        private void StartTimer(float time, System.Action onComplete)
        {
            // Cancelling the existing timer first means a refresh restarts the full 6 s rather
            // than adding to the time left.
            if (_closeTimer != null) _closeTimer.Cancel();
            _closeTimer = Timer.Register(time, onComplete, UpdateCountDown);
        }
        private void UpdateCountDown(float time)
        {
            EventItemCountDownUpdate.Invoke(time);
        }
        /// <summary>
        /// 关闭计时器
        /// </summary>
        private void StopTimer()
        {
            if (_closeTimer != null && !_closeTimer.isCompleted)
            {
                if (_isAffectingPlayer) ProcessTimeOut();
                _closeTimer.Cancel();
            }
            _closeTimer = null;
            // The item is marked free even when no timer was running.
            _isDirty = true;
            StopAutoKill();
        }
        /// <summary>
        /// 暂停计时器
        /// </summary>
        private void PauseTimer()
        {
            // Only timers that have not been cancelled are paused.
            if (_closeTimer != null && !_closeTimer.isCancelled)
            {
                Debug.Log("Pause");
                _closeTimer.Pause();
            }
            if (_autoKillTimer != null && !_autoKillTimer.isCancelled)
            {
                Debug.Log("Pause");
                _autoKillTimer.Pause();
            }
        }
        /// <summary>
        /// 继续计时器
        /// </summary>
        private void ContinueTimer()
        {
            // Only paused timers are resumed, so Continue without an earlier Pause has no effect
            // on them.
            if (_closeTimer != null && _closeTimer.isPaused)
            {
                Debug.Log("ContinueTimer");
                _closeTimer.Resume();
            }
            if (_autoKillTimer != null && _autoKillTimer.isPaused)
            {
                Debug.Log("ContinueTimer");
                _autoKillTimer.Resume();
            }
        }
        private void StopAutoKill()
        {
            if (_autoKillTimer != null && !_autoKillTimer.isCancelled) _autoKillTimer.Cancel();
            _autoKillTimer = null;
        }
        /// <summary>
        /// This is called on the item already in effect when a duplicate is picked up, and it
        /// restarts the 6 s effect.
        /// </summary>
        public void RefreshEffectTime()
        {
            StartTimer(6f, TimeOut);
        }
        protected abstract void OnInit();
        protected abstract void OnTouchPlayer(Player player);
        protected abstract void OnTimeOut();
        protected abstract void OnPause();
        protected abstract void OnContinue();
        protected abstract void OnClean();
    }
    public class EventItemCountDownUpdate : UnityEvent<float> { }
    public class EventItemTimeOut : UnityEvent { }
}
