/*
 * Drives the game's phase changes from notifications. GAME_MAIN returns to the home screen: after
 * a result it resets the run, and on the first entry after loading it sends login analytics and
 * spawns the leader. GAME_START prepares a level and starts play, GAME_PASS and GAME_FAIL end a
 * level, GAME_CONTINUE resumes after a death, and GAME_RESULT stops the balls. Every case reads
 * and writes the shared GameGlobalData and GameAnalysisData statics and drives the manager
 * singletons. After a failure an interstitial may run first, then the result view opens one second
 * later.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace jalvoLia
{
    public class GameCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            switch (notification.Name)
            {
                case NotificationName.GAME_MAIN:
                    {
                        // The previous state is read before it is overwritten because it picks the
                        // branch. Coming back from Result resets the finished run, and any other
                        // state is treated as the first arrival after loading.
                        GameState state = GameGlobalData.GameState;
                        GameGlobalData.GameState = GameState.Main;

                        if (state == GameState.Result)
                        {
                            GameGlobalData.CurGetCoin = 0;
                            GameGlobalData.ShowValue = 0;
                            GameGlobalData.NeedHitCount = 0;
                            GameGlobalData.HitCount = 0;
                            // The count is decremented only while it is non-zero, so a zero count
                            // stays zero instead of going negative.
                            if (GameGlobalData.FreeUpGradeCount != 0)
                            {
                                --GameGlobalData.FreeUpGradeCount;
                            }
                            GameGlobalData.IsDie = false;
                            GameGlobalData.IsIce = false;
                            GameGlobalData.IsHurt = false;
                            GameGlobalData.IsProtect = false;
                            GameGlobalData.SetCurHeartCount(1);
                            Singleton<GameItemManager>.Instance.Clean("Coin");
                            Singleton<GameItemManager>.Instance.Clean("SBULLETITEM");
                            Singleton<GameItemManager>.Instance.CleanAllItems();
                            Singleton<PlayerManager>.Instance.Reset(true);
                            Singleton<BallManger>.Instance.Clean();

                            SendNotification(NotificationName.BG_CHANGE);

                            // The tutorial step notification goes out only while the tutorial is
                            // new; TutorialCommand decides which steps react.
                            if (GameGlobalData.IsTutorialNew())
                            {
                                SendNotification(NotificationName.TUTORIAL_SET_STEP);
                            }
                            if (GameGlobalData.TutorialState == (int)TutorialType.DestroyCubes)
                            {
                                var data = GameGlobalData.GetFirePowerData();
                                // During the DestroyCubes tutorial step, the coins are raised to
                                // the converted fire-power cost when short. With 40 coins and a
                                // cost of 100 the total becomes 100, while 150 coins stays as it
                                // is.
                                if (GameGlobalData.CurCoin < GameUtils.UnitToFloat(data.Cost))
                                {
                                    GameGlobalData.SetCurCoin(GameUtils.UnitToFloat(data.Cost));
                                }

                            }
                            // The grade view is offered only outside the new-player tutorial,
                            // while FailCount is zero and the stored grade state isn't 1. A
                            // missing PlayerPrefs key reads as 0, so the view shows.
                            if (!GameGlobalData.IsTutorialNew() && GameGlobalData.FailCount == 0 && UnityEngine.PlayerPrefs.GetInt(GameGlobalData.KEY_GRADE_STATE, 0) != 1)
                            {
                                Singleton<UIViewManager>.Instance.ShowView(UINameConst.GRADE_VIEW);
                            }
                        }
                        else
                        {
                            // First-entry branch: the analytics type label differs for tutorial
                            // players.
                            string type = GameGlobalData.IsTutorial() ? "type@新手登录首页" : "type@登录首页";
                            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GameBaseLoadSuc", new string[] { type });
                            // Load time is the current timestamp minus LaunchTime, truncated to
                            // int, in whatever unit GetTimestamp returns. The same value goes to
                            // all three login reports below.
                            int loadTime = (int)(GameGlobalData.GetTimestamp() - GameGlobalData.LaunchTime);
                            string type1 = GameGlobalData.IsTutorial() ? "type@新手第一次加载" : "type@加载";
                            Singleton<AnalyzeSdk>.Instance.OnEventValue("GameBaseLoadTime", new string[] { type1 }, loadTime);

                            UrlController.Instance.LoginEnd(GameGlobalData.PlayerType.ToString(),
                                loadTime,
                                null);
                            GameAnalysisData.SendLoginSuc(GameGlobalData.PlayerType, loadTime);
                            // A stored heart count of zero is raised to one before the leader
                            // spawns; non-zero counts are kept.
                            if (GameGlobalData.CurHeart == 0)
                            {
                                GameGlobalData.SetCurHeartCount(1);
                            }
                            Singleton<PlayerManager>.Instance.LeaderSpawn();
                            Singleton<UIViewManager>.Instance.ShowView(UINameConst.BATTLE_VIEW, (System.Action)null);
                        }

                        // Both branches end here. The main view opens with the MAIN_INIT argument,
                        // then PORPERTY_SHOW (handled by PropertyCommand) and BATTLE_INIT are sent
                        // in that order.
                        Singleton<UIViewManager>.Instance.ShowView(UINameConst.MAIN_VIEW, "MAIN_INIT");
                        SendNotification(NotificationName.PORPERTY_SHOW);
                        SendNotification(NotificationName.BATTLE_INIT);
                    }
                    break;
                case NotificationName.GAME_START:
                    {
                        // Per-level tracking is cleared first, so DroppedItemTypes, which the
                        // StageEnd reports send, starts empty for each level.
                        GameGlobalData.ItemsInCurrentLevel.Clear();
                        GameGlobalData.DroppedItemTypes = string.Empty;
                        // StartGameTime, TotalGameTime and UseRetry feed the end-of-level reports.
                        // UseRetry becomes true only through GAME_CONTINUE.
                        GameAnalysisData.StartGameTime = GameGlobalData.GetTimestamp();
                        GameAnalysisData.TotalGameTime = 0;
                        GameAnalysisData.UseRetry = false;
                        // startGame is a one-way flag: the ad timestamp is updated only on the
                        // first level start of the session.
                        if (!GameGlobalData.startGame)
                        {
                            GameGlobalData.UpdateADSTimestamp();
                            GameGlobalData.startGame = true;
                        }
                        if (GameGlobalData.IsFirstStart)
                        {
                            GameGlobalData.IsFirstStart = false;
                        }
                        string type = "type@战斗";
                        var isFirst = false;
                        // Tutorial players get a different StartBattle type, and isFirst makes
                        // SetUmStart send the extra GameBaseBattle event.
                        if (GameGlobalData.IsTutorial())
                        {
                            type = "type@新手战斗";
                            isFirst = true;
                        }
                        SetUmStart(type, isFirst);
                        GameGlobalData.HasRetry = false;
                        GameGlobalData.HasDropWeapon = false;
                        GameGlobalData.GameState = GameState.Gaming;
                        GameGlobalData.CurBallOffsetZ = 0;
                        //如果世界有枪，并且最大枪存在等待状态，那么改变等待状态
                        if (GameGlobalData.TempWeaponID >= 0
                            && GameGlobalData.TempWeaponID == GameGlobalData.WeaponID
                            && GameGlobalData.MaxWeaponState == (int)MaxWeaponState.Free)
                        {
                            // The max weapon moves from Free to HasBeenFree only when a temporary
                            // weapon id is set and equals the equipped weapon.
                            GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.HasBeenFree);
                        }

                        // Level data is loaded before play. If CurLevel is past the level table,
                        // SetLevelData logs an error and returns, leaving the ball manager
                        // uninitialised.
                        GameProxy gameProxy = (GameProxy)Facade.RetrieveProxy(ProxyName.GAMING);
                        gameProxy.SetLevelData();

                        //游戏开始，设置玩家射击
                        Singleton<PlayerManager>.Instance.SetWeaponsShooting(true);

                        //设置玩家默认状态
                        Singleton<PlayerManager>.Instance.LeaderRest();

                        Singleton<UIViewManager>.Instance.HideView(UINameConst.MAIN_VIEW, "MAIN_HIDE");
                        // gameProxy.Start is passed to HideView as a callback; when it is invoked,
                        // it starts the balls one second later.
                        Singleton<UIViewManager>.Instance.HideView(UINameConst.PROPERTY_VIEW, gameProxy.Start);
                        Singleton<PlayerManager>.Instance.LeaderScale();
                        GameGlobalData.SetTutorial();
                        GameGlobalData.DropItemsInLevel = 0;
                    }
                    break;
                case NotificationName.GAME_PASS:
                    // Game time is accumulated before SetUmLevelSuccess reads it. The state then
                    // switches to Result, so the next GAME_MAIN takes the reset branch.
                    GameAnalysisData.AddTotalGameTime();
                    SetUmLevelSuccess();
                    UnityEngine.Time.timeScale = 1;
                    Singleton<PlayerManager>.Instance.PauseLeader();
                    Singleton<BulletManager>.Instance.Clean();
                    GameGlobalData.GameState = GameState.Result;
                    // The level counter advances only after the success report has already used
                    // the old CurLevel.
                    GameGlobalData.AddCurLevel(1);

                    Singleton<GameItemManager>.Instance.CleanAllItems();
                    // The pass notification to the battle reaches it 1.5 seconds later through
                    // Timer.
                    Timer.Register(1.5f, ()=>{
                        SendNotification(NotificationName.BATTLE_PASS_GAME);
                    });
                    break;
                case NotificationName.GAME_FAIL:
                    GameAnalysisData.AddTotalGameTime();
                    // Passing false counts this as a real failure, so FailCount is incremented
                    // inside before the report is built.
                    SetUmLevelFial(false);
                    UnityEngine.Time.timeScale = 1;
                    // SetAdFailLevel either opens the result flow directly or shows an
                    // interstitial whose callback opens it.
                    SetAdFailLevel();
                    Singleton<BulletManager>.Instance.Clean();
                    Singleton<BallManger>.Instance.Pause();
                    Singleton<PlayerManager>.Instance.PauseLeader();
                    Singleton<PlayerManager>.Instance.LeaderHurt();
                    Singleton<GameItemManager>.Instance.PauseAllItems();
                    break;
                case NotificationName.GAME_CONTINUE:
                    // The notification body must be a boxed int; it is reported as the useItem
                    // value.
                    SetUmContinue((int)notification.Body);
                    GameGlobalData.IsDie = false;
                    GameGlobalData.SetCurHeartCount(1);
                    Singleton<PlayerManager>.Instance.ContinueLeader(true);
                    Singleton<BallManger>.Instance.Continue();
                    Singleton<GameItemManager>.Instance.Continue("SBULLETITEM");
                    Singleton<GameItemManager>.Instance.ContinueAllItems();
                    // The game timer restarts after a continue, and UseRetry makes the final
                    // StageEnd report "1".
                    GameAnalysisData.StartGameTime = GameGlobalData.GetTimestamp();
                    GameAnalysisData.UseRetry = true;
                    break;
                case NotificationName.GAME_RESULT:
                    // GAME_RESULT also sets Result and clears the death flag, but it stops the
                    // balls instead of pausing them.
                    GameGlobalData.GameState = GameState.Result;
                    GameGlobalData.IsDie = false;
                    Singleton<BallManger>.Instance.Stop();
                    SendNotification(NotificationName.BATTLE_END_GAME);
                    Singleton<GameItemManager>.Instance.ContinueAllItems();
                    break;
            }
        }

        private void DelayOpenResult()
        {
            // After one second the result view opens, then one panel is requested. DIE_INIT is
            // sent when a retry was already used. CONTINUE_INIT is sent only when the rewarded ad
            // is loaded; otherwise DIE_INIT is sent along with a GetADSFailed event of type 1.
            Timer.Register(1f, () => {
                Singleton<UIViewManager>.Instance.ShowView(UINameConst.RESULT_VIEW);
                if (GameGlobalData.HasRetry)
                {
                    //广告已经看过，不要再出
                    SendNotification(NotificationName.DIE_INIT);
                }
                else
                {
                    bool isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_REWARDED_AD_UNIT_ID");
                    if (isLoad)
                    {
                        SendNotification(NotificationName.CONTINUE_INIT);
                    }
                    else
                    {
                        Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GetADSFailed", new string[] { "type@1" });
                        SendNotification(NotificationName.DIE_INIT);
                    }
                }
            });
        }
        /// <summary>
        /// 关卡失败后弹出广告
        /// </summary>
        private void SetAdFailLevel()
        {
            // A missing interstitial is logged as type 2 whether or not showing is allowed. The ad
            // shows only when it is loaded and CanShowADSScreen agrees; otherwise the result flow
            // starts directly.
            bool isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_INTERSTITIAL_AD_UNIT_ID");

            if (!isLoad)
            {
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GetADSFailed", new string[] { "type@2" });
            }
            bool canShowAds = GameGlobalData.CanShowADSScreen();
            if (isLoad && canShowAds)
            {
                Singleton<AdManager>.Instance.ShowInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID", "failed", AdFailLevelCallback);
            }
            else
            {
                DelayOpenResult();
            }
        }

        /// <summary>
        /// The isReward flag isn't read here: any completion logs the event and continues to the
        /// result view.
        /// </summary>
        private void AdFailLevelCallback(bool isReward)
        {
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoScreen", new string[] { "type@关卡失败后" });
            DelayOpenResult();
        }

        private void SetUmContinue(int type)
        {
            var values = UmConfig.SetCommonParam();
            float hitCount = GameGlobalData.GetCurHitCountPro();
            values.Add(string.Concat("progress@", hitCount));
            values.Add(string.Concat("useItem@", type));
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("BattleRetry", values.ToArray());

            GameAnalysisData.SendRetry(hitCount);
        }

        private void SetUmStart(string type, bool isFirst)
        {
            // ActualLevel drives the level start, finish and fail events, while CurLevel goes into
            // the StageStart and StageEnd reports and the lvId fields.
            int level = GameGlobalData.ActualLevel;
            Singleton<AnalyzeSdk>.Instance.StartLevel(level.ToString());

            var values = UmConfig.SetCommonParam();
            values.Add(type);
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("StartBattle", values.ToArray());

            if (isFirst)
            {
                var value2 = new System.Collections.Generic.List<string>();
                value2.Add(type);
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GameBaseBattle", value2.ToArray() );
            }

            UrlController.Instance.StageStart(GameGlobalData.CurCoin.ToString(),
                GameGlobalData.FailCount.ToString(),
                GameGlobalData.FireSpeedLevel.ToString(),
                GameGlobalData.FirePowerLevel.ToString(),
                GameGlobalData.CurLevel.ToString(),
                Singleton<PlayerManager>.Instance.GetOutputFire().ToString(),
                GameGlobalData.PlayerType.ToString());

            GameAnalysisData.SendStartBattle(GameGlobalData.PlayerType);
        }

        private void SetUmLevelSuccess()
        {
            Singleton<AnalyzeSdk>.Instance.FinishLevel(GameGlobalData.ActualLevel.ToString());

            var values = new System.Collections.Generic.List<string>();
            values.Add("failedtimes@" + GameGlobalData.FailCount);
            values.Add("lvId@" + GameGlobalData.CurLevel);
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("BattleSuc", values.ToArray());

            int weaponId = GameGlobalData.WeaponID;
            int weaponLevel = 0;
            int weaponGrade = 0;

            // A negative weapon id leaves both values at 0. Otherwise GetWeaponLevel is read at
            // weaponId * 2 with a second argument of 0 and then 1, so weapon 3 reads index 6.
            if (weaponId >= 0)
            {
                weaponLevel = GameGlobalData.GetWeaponLevel(weaponId * 2, 0);
                weaponGrade = GameGlobalData.GetWeaponLevel(weaponId * 2, 1);
            }

            long totalTime = GameAnalysisData.GetTotalGameTime();

            UrlController.Instance.StageEnd(GameGlobalData.CurCoin.ToString(),
                GameGlobalData.FailCount.ToString(),
                GameGlobalData.FireSpeedLevel.ToString(),
                GameGlobalData.FirePowerLevel.ToString(),
                GameGlobalData.CurLevel.ToString(),
                "1",
                GameGlobalData.MoveDistance.ToString(),
                Singleton<PlayerManager>.Instance.GetOutputFire().ToString(),
                "1",
                weaponId.ToString(),
                weaponLevel.ToString(),
                weaponGrade.ToString(),
                GameGlobalData.GotItemInGame(),
                totalTime.ToString(),
                GameGlobalData.DroppedItemTypes,
                GameAnalysisData.UseRetry ? "1" : "0",
                1);

            GameAnalysisData.SendEndBattle(1, 1);
			
            // FailCount is reset only after it has been sent, so the success report carries the
            // failures it took to pass. MoveDistance is cleared for the next level.
            GameGlobalData.SetFailCount(0);
            GameGlobalData.MoveDistance = 0.0f;
        }

        private void SetUmLevelFial(bool retry)
        {
            // Only a non-retry failure records the failed level and increments FailCount, so the
            // StageEnd below already counts this failure. A first failure reports FailCount 1.
            if (retry == false)
            {
                Singleton<AnalyzeSdk>.Instance.FailLevel(GameGlobalData.ActualLevel.ToString());
                GameGlobalData.AddFailCount(1);
            }
            var values = new System.Collections.Generic.List<string>();
            float hitCount = GameGlobalData.GetCurHitCountPro();
            values.Add("progress@" + hitCount);
            values.Add("lvId@" + GameGlobalData.CurLevel);
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("BattleFailed", values.ToArray());

            int weaponId = GameGlobalData.WeaponID;
            int weaponLevel = 0;
            int weaponGrade = 0;

            if (weaponId >= 0)
            {
                weaponLevel = GameGlobalData.GetWeaponLevel(weaponId * 2, 0);
                weaponGrade = GameGlobalData.GetWeaponLevel(weaponId * 2, 1);
            }

            long totalTime = GameAnalysisData.GetTotalGameTime();

            // Unlike the success report, both result flags are "0" and the last argument is the
            // hit progress instead of 1; SendEndBattle gets the same pair.
            UrlController.Instance.StageEnd(GameGlobalData.CurCoin.ToString(),
                GameGlobalData.FailCount.ToString(),
                GameGlobalData.FireSpeedLevel.ToString(),
                GameGlobalData.FirePowerLevel.ToString(),
                GameGlobalData.CurLevel.ToString(),
                "0",
                GameGlobalData.MoveDistance.ToString(),
                Singleton<PlayerManager>.Instance.GetOutputFire().ToString(),
                "0",
                weaponId.ToString(),
                weaponLevel.ToString(),
                weaponGrade.ToString(),
                GameGlobalData.GotItemInGame(),
                totalTime.ToString(),
                GameGlobalData.DroppedItemTypes,
                GameAnalysisData.UseRetry ? "1" : "0",
                hitCount);

            GameAnalysisData.SendEndBattle(0, hitCount);
            
            // Only MoveDistance is reset here; FailCount keeps growing until a level is passed.
            GameGlobalData.MoveDistance = 0.0f;
        }
    }
}
