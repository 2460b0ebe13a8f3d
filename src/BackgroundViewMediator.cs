/*
 * Drives the battle background in response to PureMVC notifications. BG_INIT resets the active
 * background index, loads the level's texture and sets the background's scale at once. BG_ZOOM
 * tweens that scale and starts a repeating drift that eases the background away from the current
 * touch direction. BG_CHANGE reloads only the texture. The timer behind the drift is created on
 * the first zoom and cancelled when the mediator is removed.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class BackgroundViewMediator : Mediator, IMediator
    {
        /// <summary> 缩放大小 </summary>
        private const float ZOOM_0 = 1.5f;
        /// <summary>
        /// Scale used when BG_ZOOM carries false; ZOOM_0 serves both the instant BG_INIT scale and
        /// zooming in.
        /// </summary>
        private const float ZOOM_1 = 1.1f;
        /// <summary> 缩放时间 </summary>
        private const float ZOOM_DURATION = 0.5f;

        /// <summary>
        /// Index into View.TranBgs; it is only ever set to 0, so scaling and drifting always act on
        /// the first background transform.
        /// </summary>
        private int _curID = 0;

        private Timer _timer;
        
        public BackgroundViewMediator(string name, BackgroundView viewComponent) : base(name, viewComponent)
        {
        }

        private BackgroundView View { get { return (BackgroundView)ViewComponent; } }

        public override void OnRegister()
        {
            base.OnRegister();
            
        }

        public override void OnRemove()
        {
            base.OnRemove();
            if (_timer != null) _timer.Cancel();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string>();
            list.Add(NotificationName.BG_INIT);
            list.Add(NotificationName.BG_ZOOM);
            list.Add(NotificationName.BG_MOVE);
            list.Add(NotificationName.BG_CHANGE);

            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case NotificationName.BG_INIT:
                    SetBg();
                    SetBgTexture();
                    // Set directly rather than tweened, so the background is already at ZOOM_0
                    // before any BG_ZOOM arrives.
                    View.TranBgs[_curID].localScale = Vector3.one * ZOOM_0;
                    break;
                case NotificationName.BG_ZOOM:
                    // The body must be a boxed bool, or the cast throws; the drift starts together
                    // with the first zoom.
                    SetZoomBg((bool)notification.Body);
                    SetBgMove();
                    break;
                case NotificationName.BG_CHANGE:
                    SetBgTexture();
                    break;
            }
        }

        /// <summary> 设置当前背景下标 </summary>
        public void SetBg()
        {
            _curID = 0;
        }

        /// <summary> 设置当前纹理 </summary>
        private void SetBgTexture()
        {
            LevelStruct curLevelStruct = Singleton<GameJson>.Instance.LevelJson[GameGlobalData.CurLevel];
            // BgID is 1-based and clamped into range before the shift to 0-based, e.g. with 3
            // paths a BgID of 0 gives index 0 and a BgID of 5 gives index 2.
            int texIndex = Mathf.Clamp(curLevelStruct.BgID, 1, ResPath.BACKGROUNDS.Length) - 1;
            View.RImgBg.texture = Resources.Load(ResPath.BACKGROUNDS[texIndex]) as Texture;
        }

        /// <summary> 是否放大缩小背景 </summary>
        private void SetZoomBg(bool isZoomIn)
        {
            //是否放大
            Vector3 targetScale;
            if (isZoomIn)
            {
                targetScale = Vector3.one * ZOOM_0;
            }
            else
            {
                targetScale = Vector3.one * ZOOM_1;
            }

            View.TranBgs[_curID].DOScale(targetScale, ZOOM_DURATION).SetAutoKill(true);
        }

        /// <summary> 设置是否背景移动 </summary>
        private void SetBgMove(bool isStart = true)
        {
            if (isStart)
            {
                // The null check keeps repeated BG_ZOOM notifications from registering more than
                // one drift timer.
                if (_timer == null)
                {
                    _timer = Timer.Register(0.1f, null, BgMove, true);
                }
            }
        }

        /// <summary> 背景移动 </summary>
        private void BgMove(float time)
        {
            Vector2 touchDir = GameGlobalData.TouchPos.normalized;
            // Each call moves halfway toward the current position minus the unit touch direction,
            // a step of 0.5 units against the touch, e.g. from (10, 0) with touch (1, 0) to (9.5,
            // 0), bounded by ±20 in x and ±30 in y.
            Vector2 moveDir = View.TranBgs[_curID].anchoredPosition - touchDir;
            float x = Mathf.Clamp(moveDir.x, -20f, 20f);
            float y = Mathf.Clamp(moveDir.y, -30f, 30f);

            View.TranBgs[_curID].anchoredPosition = Vector2.Lerp(View.TranBgs[_curID].anchoredPosition, new Vector2(x, y), 0.5f);
        }
    }
}
