/*
 * Connects MainView to the game by wiring the start area, the offline-reward button and the
 * vibration toggle. It reacts to five notifications that refresh the coin text, set up or stop the
 * offline-income panel, toggle the tap hint and pay out offline coins. Offline income is tracked
 * by a looping 10-second timer that recomputes the pending coins each loop and refreshes the
 * remaining time every sixth loop. A claim goes either through a video dialog or straight to
 * GetOffLineReward. The coins are credited only when the coin-fly animation finishes, which also
 * unlocks the button again.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace jalvoLia
{
    public class MainViewMediator : Mediator, IMediator
    {
        private Timer _offlintTimer;
        private float _curTime;
        /// <summary>
        /// Set when a claim starts and cleared in OnCompleteRewardOffline, so taps during a claim
        /// are ignored.
        /// </summary>
        private bool _isClickOffline;

        private const string SHAKE = "zhendong-01";
        private const string UNSHAKE = "zhendong-02";

        public MainViewMediator(string name, MainView viewComponent) : base(name, viewComponent)
        {
        }

        private MainView View
        {
            get { return (MainView)ViewComponent; }
        }

        public override void OnRegister()
        {
            base.OnRegister();
            View.EventStart.ActionPointerDown = OnClickStart;
            View.btnOffline.onClick.AddListener(OnClickOffline);
            View.btnShake.onClick.AddListener(OnClickShake);
            _isClickOffline = false;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> notifyList = new List<string>();
            notifyList.Add("MAIN_INIT");
            notifyList.Add("MAIN_HIDE");
            notifyList.Add("SET_COIN");
            notifyList.Add("MAIN_TIP_SET_ACTIVE");
            notifyList.Add("MAIN_GET_OFFLINE");
            return notifyList;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case "MAIN_INIT":
                    // Resets the six-loop counter used by UpdateLogic, then rebuilds the panel;
                    // the start area is re-enabled one second later, after MainView.OnHide
                    // switched it off.
                    _curTime = 0f;
                    SetCoin();
                    SetOffline();
                    SetShake();
                    Timer.Register(1, () => { View.EventStart.gameObject.SetActive(true); });
                    break;

                case "MAIN_HIDE":
                    CloseOfflineTimer();
                    break;

                case "SET_COIN":
                    SetCoin();
                    break;

                case "MAIN_TIP_SET_ACTIVE":
                    SetTipActive((bool)notification.Body);
                    break;

                case "MAIN_GET_OFFLINE":
                    GetOffLineReward((bool)notification.Body);
                    break;
            }
        }

        //震动开关
        private void OnClickShake()
        {
            GameGlobalData.SetShake();
            SetShake();
        }

        private void OnClickOffline()
        {
            // Nothing to claim when the pending amount is exactly 0.
            if (GameGlobalData.OffLineCoin == 0)
            {
                return;
            }

            if (_isClickOffline)
            {
                return;
            }

            _isClickOffline = true;

            var isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_VIDEO_AD_ID");
            var offine = (int)GameGlobalData.GetOutOfflineTime();
            // Whole seconds offline are compared with ShowOfflineAdsTime. With a threshold of 600,
            // 900 seconds away shows the offline dialog if a video is loaded, while 300 seconds,
            // or no loaded video, pays out at once without a video. On the dialog path
            // _isClickOffline stays set until a reward finishes.
            if (offine > GameGlobalData.ShowOfflineAdsTime && isLoad)
            {
                Singleton<UIViewManager>.Instance.ShowView("DIALOG_VIEW", "DIALOG_OFFLINE");
            }
            else
            {
                GetOffLineReward(false);
            }
        }


        //关掉离线金币计时器
        private void CloseOfflineTimer()
        {
            // Cancel runs only when SetOffline has stored a timer.
            if (_offlintTimer != null)
            {
                _offlintTimer.Cancel();
            }
        }

        private void GetOffLineReward(bool isADS)
        {
            List<string> ads = UmConfig.SetCommonParam();
            ads.Add(string.Format("video@{0}", isADS ? 1 : 0));
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GetOfflineGold", ads.ToArray());

            // The video path logs an extra ADSVideoReward event and, below, a ShowVedio server
            // report tagged offlinegold.
            if (isADS)
            {
                //视频奖励
                List<string> temp = UmConfig.SetCommonParam();
                temp.Add("type@离线金币");
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", temp.ToArray());
            }

            if (isADS)
            {
                UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(), GameGlobalData.FireSpeedLevel.ToString(),
                  GameGlobalData.FirePowerLevel.ToString(), 1.ToString(), "offlinegold", Singleton<PlayerManager>.Instance.GetOutputFire().ToString());
            }

            UrlController.Instance.GetOfflineGold(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(), GameGlobalData.FireSpeedLevel.ToString(),
                GameGlobalData.FirePowerLevel.ToString(), Singleton<PlayerManager>.Instance.GetOutputFire().ToString(), GameGlobalData.OffLineCoin.ToString(), isADS ? "1" : "0");

            // The pending text is zeroed at once, but the coins are added only in
            // OnCompleteRewardOffline, after 20 coins fly from the button to the coin icon.
            View.txtOfflineCost.text = "0";
            Singleton<CoinManager>.Instance.PlayAnimByCircle(20, View.btnOffline.transform.position, View.traIcon.position,0.25f, OnCompleteRewardOffline);
        }

        private void SetOffLineBgProgress(float progress)
        {
            // The argument is the remaining seconds and the fill shows the elapsed share. With
            // OffLineTime 3600 and 600 seconds away, SetOffline passes 3000 and the fill becomes
            // 600 / 3600 ≈ 0.17; after a claim, passing OffLineTime gives 0.
            View.imgYellowBg.fillAmount = (GameGlobalData.OffLineTime - progress) / GameGlobalData.OffLineTime;
        }

        //领取离线金币
        private void OnCompleteRewardOffline()
        {
            GameGlobalData.AddCurCoin(GameGlobalData.OffLineCoin);
            // Pending coins are zeroed only after being added to the total.
            // UpdateOfflineTimeRecord gets true here and false in SetOffline.
            GameGlobalData.OffLineCoin = 0;
            //更新离线时长记录
            GameGlobalData.UpdateOfflineTimeRecord(true);
            SendNotification("PROPERTY_REFRESH_VIEW");
            _isClickOffline = false;
            SetOffLineBgProgress(GameGlobalData.OffLineTime);
            View.txtOfflineCost.text = "0";
            View.txtOfflineTime.text = GameUtils.ParseSecondToMMSS(GameGlobalData.OffLineTime);
        }

        private void SetTipActive(bool isActive)
        {
            View.objShootText.SetActive(isActive);
        }

        //点击任意按钮进入游戏
        private void OnClickStart(PointerEventData data)
        {
            // The tap position is stored before the start notifications go out, in the order
            // GAME_START, BG_ZOOM with false, then BATTLE_START_GAME.
            GameGlobalData.ClickStartPos = data.pointerCurrentRaycast.screenPosition;
            ApplicationFacade.Instance.SendNotification("GAME_START");
            ApplicationFacade.Instance.SendNotification("BG_ZOOM", false);
            ApplicationFacade.Instance.SendNotification("BATTLE_START_GAME");
        }

        private void SetCoin()
        {
            View.txtCoin.text = GameUtils.FloatToUnit(GameGlobalData.CurCoin);
        }

        private void SetShake()
        {
            SpriteAtlas altas = Resources.Load<SpriteAtlas>("GameAtlas/MainAtlas");
            // ShakeFlag 0 shows the SHAKE sprite and any other value UNSHAKE; SetNativeSize then
            // resizes the button to the chosen sprite. The atlas is loaded through Resources on
            // every call.
            View.btnShake.image.sprite = altas.GetSprite(GameGlobalData.ShakeFlag == 0 ? SHAKE : UNSHAKE);
            View.btnShake.image.SetNativeSize();
        }

        private void SetOffline()
        {
            var offine = (int)GameGlobalData.GetOutOfflineTime();
            var coinJson = Singleton<GameJson>.Instance.CoinLevelJson[GameGlobalData.CoinOffLineLevel];
            // The table's OffLine value is divided by 10 into the perTick amount passed to
            // MaxGetOutOfflineGold; for example, 50 gives 5.
            float perTick = (coinJson.OffLine / 10f);
            GameGlobalData.OffLineCoin = GameGlobalData.MaxGetOutOfflineGold(0, perTick);
            View.txtOfflineCost.text = GameUtils.FloatToUnit(GameGlobalData.OffLineCoin);
            View.txtOfflineTime.text = GameUtils.ParseSecondToMMSS(GameGlobalData.OffLineTime - offine);
            _offlintTimer = Timer.Register(10f, null, (t) => UpdateLogic(t), true);
            SetOffLineBgProgress(GameGlobalData.OffLineTime - offine);
            GameGlobalData.UpdateOfflineTimeRecord(false);
        }

        private void UpdateLogic(float time)
        {
            // The argument is treated as seconds into the current 10-second loop, so the progress
            // fill runs from 0 to 1; 4 seconds gives 0.4.
            View.imgProgress.fillAmount = 0.1f * time;
            // Coins are recomputed only on the update where the loop reaches 10 seconds.
            if (time >= 10f)
            {
                var coinJson = Singleton<GameJson>.Instance.CoinLevelJson[GameGlobalData.CoinOffLineLevel];
                float perTick = (coinJson.OffLine / 10f);
                GameGlobalData.OffLineCoin = GameGlobalData.MaxGetOutOfflineGold(0, perTick);

                _curTime += 10;
                // _curTime steps through 10, 20 and on to 60. Whole multiples of 10 keep the float
                // comparison exact, so the time text and background refresh once every six loops,
                // about once a minute, and then the counter restarts.
                if (_curTime == 60f)
                {
                    _curTime = 0f;
                    var offine = (int)GameGlobalData.GetOutOfflineTime();
                    View.txtOfflineTime.text = GameUtils.ParseSecondToMMSS(GameGlobalData.OffLineTime - offine);
                    SetOffLineBgProgress(GameGlobalData.OffLineTime - offine);
                }

                View.txtOfflineCost.text = GameUtils.CoinParse(GameGlobalData.OffLineCoin);
            }
        }
    }
}
