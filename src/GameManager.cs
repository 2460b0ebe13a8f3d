/*
 * Boots the game from a scene MonoBehaviour. Awake records the launch time and sets up analytics,
 * player prefs, the login request, JSON config, ads, UI views and the audio clip list. Start then
 * shows the background, sends GAME_MAIN and starts music. Player prefs are set up before
 * IsTutorial and PlayerType are read, and every view is registered before UIViewManager.Init. Test
 * mode and the new-player tutorial add their own views in Start, after the main setup.
 */
using UnityEngine;
using PureMVC.Interfaces;

namespace jalvoLia
{
    /// <summary>
    /// 游戏的节点
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the scene; Awake calls it without a null check, so it must be set.
        /// </summary>
        public UrlController urlController = null;

        /// <summary>
        /// 是否是测试点
        /// 如果为了测试点，其它的特效等东西，会屏蔽掉
        /// </summary>
        public bool isTest = false;



        /// <summary>
        /// 中间初始化节点
        /// </summary>
        private void Awake()
        {
            // Launch time is captured first, before any SDK or UI setup.
            GameGlobalData.LaunchTime = GameGlobalData.GetTimestamp();
            // With multi-touch off, Unity reports only one touch at a time.
            Input.multiTouchEnabled = false;
            Singleton<AnalyzeSdk>.Instance.Init();
            Singleton<AnalyzeSdk>.Instance.IsTestUm = Singleton<SdkUtils>.Instance.GetUmTest();
            Singleton<AnalyzeSdk>.Instance.SetUmDebug(Singleton<SdkUtils>.Instance.GetUmDebug());
            GameGlobalData.InitPlayerPrefs();
            #region UM--普通用户才上报

            // Players still in the tutorial send a different type argument; the string is the only
            // argument of the GameBaseLoad event.
            var type = GameGlobalData.IsTutorial() ? "type@新手启动游戏" : "type@启动游戏";
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GameBaseLoad", new string[] { type });

            #endregion

            #region login
            //自建www服务器登录，区分用户
            urlController.Init();
            // Login starts with the player type as text and no callback, and the analysis data
            // records the same login start.
            urlController.LoginStart(GameGlobalData.PlayerType.ToString(), null);
            GameAnalysisData.SendLoginStart(GameGlobalData.PlayerType);
            #endregion

            #region json
            // Config JSON is initialised before the ABTest data and before any view is registered.
            Singleton<GameJson>.Instance.Init();

            //ABTest
            Singleton<GameJson>.Instance.InitABTest();
            #endregion

            #region ad
            var adM = Singleton<AdManager>.Instance;
            // Debug and test flags come from SdkUtils; in test mode the whole SDK, video and
            // interstitial setup is skipped.
            adM.isDebug = Singleton<SdkUtils>.Instance.GetAdDebug();
            adM.isTest = Singleton<SdkUtils>.Instance.GetAdTest();
            if (adM.isTest == false)
            {
                adM.InitSdk("YOUR_AD_APP_ID", "YOUR_AD_APP_KEY", "releaseAndoird", string.Empty);
                adM.InitVideo<AdVideoAction>(new string[] { "YOUR_VIDEO_AD_UNIT_ID", "YOUR_VIDEO_AD_ID", "YOUR_REWARDED_AD_UNIT_ID", "REWARD_VIDEO_PLACEMENT_ID", "YOUR_AD_PLACEMENT_ID" });
                adM.InitInterstitial<AdInterAction>(new string[] { "YOUR_INTERSTITIAL_AD_UNIT_ID" });
                adM.CreateSDK(2);
                // LoadVideo uses the same video unit id that was passed first to InitVideo.
                adM.LoadVideo("YOUR_VIDEO_AD_UNIT_ID");
            }
            #endregion

            #region view
            var uiMInst = Singleton<UIViewManager>.Instance;
            // These string keys are how views are shown later, e.g. BACKGROUND_VIEW in Start.
            uiMInst.RegisterView("BACKGROUND_VIEW", new BackgroundView());
            uiMInst.RegisterView("MAIN_VIEW", new MainView());
            uiMInst.RegisterView("BATTLE_VIEW", new BattleView());
            uiMInst.RegisterView("RESULT_VIEW", new ResultView());
            uiMInst.RegisterView("PROPERTY_VIEW", new PropertyView());
            uiMInst.RegisterView("DIALOG_VIEW", new DialogView());
            uiMInst.RegisterView("GRADE_VIEW", new GradeView());

            // Init runs only after every view above is registered.
            uiMInst.Init();
            #endregion

            #region audio
            // The names registered here are the ones played by name elsewhere, such as bgm_1 in
            // Start and hit, fu1, fu4 and fu7 in the bullet classes.
            Singleton<AudioManager>.Instance.Init(
                new string[] {            
                "bgm_1",
                "coin",
                "die",
                "levelGrade",
                "win",

                "hit",
                "fu1",
                "fu2",
                "fu3",
                "fu4",
                "fu7",
                "bd1",
                "bd2",
                "bd3",
                "bd4",
                "bd5",
                "boss" }
                );
            #endregion

        }


        // Use this for initialization
        void Start()
        {
            // The background is shown with the BG_INIT argument before the GAME_MAIN notification
            // goes out through the PureMVC facade.
            Singleton<UIViewManager>.Instance.ShowView("BACKGROUND_VIEW", "BG_INIT", (System.Action)null);
            ApplicationFacade.Instance.SendNotification("GAME_MAIN");
            Singleton<AudioManager>.Instance.PlayBgm("bgm_1");
            // The BGM is started first and then both volumes are set to 0 when the music setting
            // is off.
            if (GameGlobalData.IsMusice == false)
            {
                Singleton<AudioManager>.Instance.SetAllVolume(0, 0);
            }

            // In test mode the test config is loaded and a test view is registered and shown on
            // top of the normal startup.
            if(isTest)
            {
                Singleton<GameJson>.Instance.InitTest();
                Singleton<UIViewManager>.Instance.RegisterView("TEST_VIEW", new TestView());
                Singleton<UIViewManager>.Instance.ShowView("TEST_VIEW", (System.Action)null);
            }

            #region 新手引导
            // The tutorial view is registered only for new-tutorial players, just before
            // TUTORIAL_SET_STEP is sent.
            if(GameGlobalData.IsTutorialNew())
            {
                Singleton<UIViewManager>.Instance.RegisterView("TUTORIAL_VIEW", new TutorialView());
                ApplicationFacade.Instance.SendNotification("TUTORIAL_SET_STEP");
            }

            #endregion
        }
    }
}
