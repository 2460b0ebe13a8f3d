/*
 * Drives the end-of-round screen from PureMVC notifications. CONTINUE_INIT opens a revive panel
 * with a ten-second countdown, RESULT_INIT and PASS_INIT open the reward panel, SET_COIN refreshes
 * the coin counter, and DIE_INIT goes straight to the death sequence. Revive and the tripled
 * reward both play a rewarded video, and their callbacks decide whether the round continues, ends
 * or turns into a death. Coin rewards fly coins to the counter before they are added, then close
 * the screen with BATTLE_EXIT_GAME. Handlers share the countdown timer, which revive and the death
 * sequence cancel, and the _isPlayCoin flag, which blocks repeat reward clicks.
 */
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


namespace jalvoLia
{
    public class ResultViewMediator : Mediator
    {
        /// <summary>
        /// Panel modes for SetTranActive. Womman hides all three panels.
        /// </summary>
        enum Type
        {
            Continue,
            Result,
            Pass,
            Womman
        }


        /// <summary>
        /// Countdown start in seconds. The label shows 9 down to 0, and the death sequence starts
        /// on the tick that would reach -1, ten seconds after CONTINUE_INIT.
        /// </summary>
        private const int _timeContinue = 9;
        /// <summary>
        /// Countdown value at which the Again button is enabled and faded in, three ticks after the
        /// start at 9.
        /// </summary>
        private const int _showAgainTime = 6;

        private int _time;
        /// <summary>
        /// Set while a normal reward payout is pending, so further clicks on either reward button
        /// are ignored. The delayed exit resets it.
        /// </summary>
        private bool _isPlayCoin;

        private Sequence _sequence;

        /// <summary>
        /// Countdown created by CountDownNew. It stays null until the first CONTINUE_INIT, which is
        /// why OnClickAgain checks it before cancelling.
        /// </summary>
        private Timer _timer;

        SomkeEffect _somkeEffect;

        public ResultViewMediator(string name, ResultView viewComponent) : base(name, viewComponent)
        {
        }

        private ResultView View { get { return (ResultView)ViewComponent; } }

        public override void OnRegister()
        {
            base.OnRegister();
            View.BtnContinue.onClick.AddListener(OnClickContinue);
            View.BtnAgain.onClick.AddListener(OnClickAgain);
            View.BtnGetReward.onClick.AddListener(OnClickReward);
            View.BtnGetAdReward.onClick.AddListener(OnClickAdReward);
            _isPlayCoin = false;
            _somkeEffect = new SomkeEffect();
            // Stores the counter icon's world position as the target for every coin in CoinAnim.
            // It is read once, so it reflects the layout at registration time.
            GameGlobalData.CoinRecoverTopLeftPos = View.TranImgCoin.position;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            var list = new List<string>();
            list.Add("CONTINUE_INIT");
            list.Add("RESULT_INIT");
            list.Add("PASS_INIT");
            list.Add("DIE_INIT");
            list.Add("SET_COIN");
            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                // Revive offer: resets the count to 9 and hides the Again button before the timer
                // starts, so it shows up only when the count reaches 6. Hiding means killing any
                // fade left from an earlier round, setting alpha to 0 and disabling the button.
                case "CONTINUE_INIT":
                    GameAnalysisData.AddTotalGameTime();
                    SetTranActive(Type.Continue);
                    _time = _timeContinue;
                    View.CGAgain.DOKill();
                    View.BtnAgain.enabled = false;
                    View.CGAgain.alpha = 0f;
                    SetTime();
                    CountDownNew();
                    SetCoin();
                    break;
                // RESULT_INIT and PASS_INIT both show the reward panel and differ only in whether
                // TxtCleanTip is visible.
                case "RESULT_INIT":
                    View.TxtCleanTip.gameObject.SetActive(false);
                    SetTranActive(Type.Pass);
                    SetRewardText();
                    SetCoin();
                    SetTips();
                    break;
                case "PASS_INIT":
                    View.TxtCleanTip.gameObject.SetActive(true);
                    SetTranActive(Type.Pass);
                    SetRewardText();
                    SetCoin();
                    SetTips();
                    break;
                case "SET_COIN":
                    SetCoin();
                    break;
                // Skips the revive offer and runs the death sequence directly.
                case "DIE_INIT":
                    OnClickAgain();
                    break;
            }
        }

        /// <summary>
        /// Continue, Pass and Result each leave only their own panel visible, and Womman hides all
        /// three.
        /// </summary>
        private void SetTranActive(Type type)
        {
            switch (type)
            {
                case Type.Continue:
                    View.TranContinue.gameObject.SetActive(true);
                    View.TranResult.gameObject.SetActive(false);
                    View.TranPass.gameObject.SetActive(false);
                    break;
                case Type.Pass:
                    View.TranContinue.gameObject.SetActive(false);
                    View.TranResult.gameObject.SetActive(false);
                    View.TranPass.gameObject.SetActive(true);
                    break;
                case Type.Result:
                    View.TranContinue.gameObject.SetActive(false);
                    View.TranResult.gameObject.SetActive(true);
                    View.TranPass.gameObject.SetActive(false);
                    break;
                case Type.Womman:
                    View.TranContinue.gameObject.SetActive(false);
                    View.TranResult.gameObject.SetActive(false);
                    View.TranPass.gameObject.SetActive(false);
                    break;
            }
        }

        private void SetCoin()
        {
            // Formats the global coin total through GameUtils.FloatToUnit. It runs whenever a
            // panel opens and on SET_COIN.
            View.TxtCoin.text = GameUtils.FloatToUnit(GameGlobalData.CurCoin);
        }

        private void SetTime()
        {
            View.TxtTime.text = _time.ToString();
        }

        private void SetTips()
        {
            // Random.Range with int arguments excludes the upper bound, so i is always a valid
            // index from 0 to TIPS.Length - 1.
            int i = UnityEngine.Random.Range(0, LanguageConfig.TIPS.Length);
            View.TxtTips.text = LanguageConfig.TIPS[i];

            var rect = View.TxtTipsImg.gameObject.GetComponent<RectTransform>().rect;
            // Widens the tip background to the text's preferred width plus 100 units and keeps its
            // current height. For example, a 320-wide tip gives a 420-wide bubble.
            View.TxtTipsImg.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(View.TxtTips.preferredWidth + 100, rect.height);
        }

        /// <summary>
        /// 设置过关界面的奖励文字
        /// </summary>
        private void SetRewardText()
        {
            View.TxtReward.text = GameUtils.CoinParse(GameGlobalData.CurGetCoin);
            // The ad button appears only when there is a reward and a rewarded video is loaded.
            // Its label shows three times the reward, so 50 coins reads 150, the amount
            // AdRewardCallback pays.
            if (GameGlobalData.CurGetCoin > 0)
            {
                bool isLoad = Singleton<AdManager>.Instance.IsLoad("REWARD_VIDEO_PLACEMENT_ID");
                View.BtnGetAdReward.gameObject.SetActive(isLoad);
                View.TxtAdReward.text = GameUtils.CoinParse(GameGlobalData.CurGetCoin * 3);
            }
            else
                View.BtnGetAdReward.gameObject.SetActive(false);
        }

        private void CountDownNew()
        {
            // Ticks every second until cancelled. Each tick decrements first, so the label goes 8,
            // 7, … 0, and on the tenth tick the timer cancels itself and the death sequence runs.
            _timer = Timer.Register(1, () =>
            {
                _time--;
                if (_time < 0)
                {
                    _timer.Cancel();
                    OnClickAgain();
                }
                else
                {
                    SetTime();
                    // Reaching 6 after three ticks enables the Again button and fades it in over
                    // 0.8 seconds.
                    if (_time == _showAgainTime)
                    {
                        View.BtnAgain.enabled = true;
                        View.CGAgain.DOFade(1, 0.8f);
                    }
                }
            }, null, true);
        }

        /// <summary>
        /// Pays the normal reward once. It starts the coin animation, then logs the click, closes
        /// the screen and sends BATTLE_EXIT_GAME after 1.8 seconds, or at once when nothing was
        /// earned because no coins fly.
        /// </summary>
        private void OnClickReward()
        {
            if (_isPlayCoin)
                return;
            _isPlayCoin = true;

            CoinAnim(GameGlobalData.CurGetCoin);
            float time = GameGlobalData.CurGetCoin == 0 ? 0f : 1.8f;
            Timer.Register(time, () =>
            {
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("Click", "type@结算获取金币");
                Singleton<UIViewManager>.Instance.HideView("RESULT_VIEW");
                SendNotification("BATTLE_EXIT_GAME");
                _isPlayCoin = false;
            });
        }

        /// <summary>
        /// Ignored while a normal payout is pending. Otherwise it plays the rewarded video and
        /// leaves the outcome to AdRewardCallback.
        /// </summary>
        private void OnClickAdReward()
        {
            if (_isPlayCoin)
                return;
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("Click", "type@结算看视频获取金币");
            Singleton<AdManager>.Instance.ShowVideo("REWARD_VIDEO_PLACEMENT_ID", "getgold", AdRewardCallback);
        }

        /// <summary>
        /// The ad manager calls this with whether the video earned its reward. When it did not, the
        /// ad button is hidden, leaving only the normal reward.
        /// </summary>
        private void AdRewardCallback(bool isReward)
        {
            if (isReward)
            {
                // Pays triple the reward. After the same 1.8-second delay as the normal path, it
                // reports the view, closes the screen and exits the battle.
                CoinAnim(GameGlobalData.CurGetCoin * 3);
                Timer.Register(1.8f, () =>
                 {
                     List<string> list = UmConfig.SetCommonParam();
                     list.Add("type@结算界面获取金币");
                     Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", list.ToArray());
                     UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(),
                        GameGlobalData.CurLevel.ToString(),
                        GameGlobalData.CurCoin.ToString(),
                        GameGlobalData.FireSpeedLevel.ToString(),
                        GameGlobalData.FirePowerLevel.ToString(),
                        1.ToString(),
                        "getgold",
                        Singleton<PlayerManager>.Instance.GetOutputFire().ToString(),
                        null);
                     Singleton<UIViewManager>.Instance.HideView("RESULT_VIEW");
                     SendNotification("BATTLE_EXIT_GAME");
                     GameGlobalData.UpdateADSTimestamp();
                     _isPlayCoin = false;
                 });
            }
            else
                View.BtnGetAdReward.gameObject.SetActive(false);
        }

        /// <summary>
        /// Revive: stops the countdown first so it cannot start the death sequence while the video
        /// plays, then leaves the outcome to AdContinueCallback.
        /// </summary>
        private void OnClickContinue()
        {
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("Click", "type@复活");
            _timer.Cancel();
            Singleton<AdManager>.Instance.ShowVideo("REWARD_VIDEO_PLACEMENT_ID", "retry", AdContinueCallback);
        }

        /// <summary>
        /// A rewarded view reports the ad, closes the screen and sends GAME_CONTINUE with body 0.
        /// Any other outcome runs the same death sequence as an expired countdown.
        /// </summary>
        private void AdContinueCallback(bool isReward)
        {
            if (isReward)
            {
                List<string> list = UmConfig.SetCommonParam();
                list.Add("type@复活");
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", list.ToArray());
                UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(),
                       GameGlobalData.CurLevel.ToString(),
                       GameGlobalData.CurCoin.ToString(),
                       GameGlobalData.FireSpeedLevel.ToString(),
                       GameGlobalData.FirePowerLevel.ToString(),
                       1.ToString(),
                       "retry",
                       Singleton<PlayerManager>.Instance.GetOutputFire().ToString(),
                       null);
                Singleton<UIViewManager>.Instance.HideView("RESULT_VIEW");
                ApplicationFacade.Instance.SendNotification("GAME_CONTINUE", 0);
                GameGlobalData.UpdateADSTimestamp();
            }
            else
                OnClickAgain();
        }

        /// <summary>
        /// Death sequence for an expired countdown, a failed revive and DIE_INIT. It cancels a
        /// running countdown, switches to the Result panel and shakes the long layer for 0.8
        /// seconds. GAME_RESULT is sent only from the shake's completion callback, so it comes
        /// after the shake.
        /// </summary>
        private void OnClickAgain()
        {
            if (_timer != null && !_timer.isCancelled)
                _timer.Cancel();
            SetTranActive(Type.Result);
            Singleton<UIViewManager>.Instance.LayerShake(UIViewManager.LAYER_LONG, 0.8f, Vector2.up * 10, 15, 10f, false, false, () =>
            {
                SendNotification("GAME_RESULT");
            });
            Singleton<AudioManager>.Instance.PlaySound("die");
            Singleton<PlayerManager>.Instance.LeaderDie();
            // Smoke spawns at the leader's local position, taken after LeaderDie has been called.
            _somkeEffect.Spawn(Singleton<PlayerManager>.Instance.GetLeader().localPosition);
        }

        /// <summary>
        /// 金币移动动画和加钱统一使用该方法
        ///  调用前更新金币数值
        /// </summary>
        private void CoinAnim(int coinCount)
        {
            // Whether coins fly and get paid depends on CurGetCoin, not on coinCount. When
            // CurGetCoin is 0, only BATTLE_HIDE is sent and no coins are added.
            if (GameGlobalData.CurGetCoin > 0)
            {
                int count = 20;
                // The 20 coins are spread evenly around a circle, 360 / 20 = 18 degrees apart, so
                // coin i launches at 18 * i degrees; coin 5 goes at 90.
                float angle = 360f / count;
                FloatCoin floatCoin;
                for (int i = 0; i < count; i++)
                {
                    floatCoin = Singleton<GameItemManager>.Instance.Spawn<FloatCoin>("GameObject/Item/FloatCoin", "GameObject/Item/FloatCoin");
                    floatCoin.SetInit();
                    float firstTime = UnityEngine.Random.Range(0.5f, 0.75f);
                    float tweenTime = UnityEngine.Random.Range(2.5f, 3.3f);
                    // Each coin starts from Vector2.zero, takes a random 0.5 to 0.75 seconds for
                    // its first move, then 2.5 to 3.3 seconds to fly to the counter icon position.
                    floatCoin.Moving(Vector2.zero, angle * i, firstTime, GameGlobalData.CoinRecoverTopLeftPos, tweenTime, 0.25f);
                }

                // Hiding the pass panel puts the reward buttons out of reach while the payout is
                // pending.
                View.TranPass.gameObject.SetActive(false);
                Timer.Register(0.8f, () =>
                {
                    // Coins are added 0.8 seconds after launch, then four coin sounds play at 0,
                    // 0.2, 0.4 and 0.6 seconds. Each delay, i * 0.2f, is computed when its timer
                    // is registered, so the shared loop variable does not affect it.
                    GameGlobalData.AddCurCoin(coinCount);
                    for (int i = 0; i < 4; i++)
                    {
                        Timer.Register(i * 0.2f, () =>
                        {
                            Singleton<AudioManager>.Instance.PlaySound("coin");
                        });
                    }
                });
            }
            // Sent whether or not any coins flew.
            SendNotification("BATTLE_HIDE");
        }
    }
}
