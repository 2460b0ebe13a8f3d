/*
 * Static store for the player's save and the battle's shared values. InitPlayerPrefs must run
 * first: it loads every saved key into fields. After that, each property setter or Set method
 * writes its value straight back to PlayerPrefs, while plain public fields such as the battle
 * flags live only in memory. Level and upgrade changes are clamped against the tables in GameJson.
 * Offline earnings are measured from a stored seconds timestamp, and coin changes are announced
 * through ApplicationFacade notifications.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 游戏全局数据：玩家的存档（PlayerPrefs）、升级规则与战斗中的共享数值
    /// </summary>
    public static class GameGlobalData
    {
        #region PlayerPrefs 键
        /// <summary>
        /// These strings are the names under which the values are saved. Changing one leaves the
        /// value saved under the old name unread.
        /// </summary>
        public const string KEY_CUR_LEVEL = "CurLevel";
        public const string KEY_CUR_COIN = "CurCoin";
        public const string KEY_FAIL_COUNT = "FailCount";
        public const string KEY_FIRE_SPEED_LEVEL = "FireSpeedLevel";
        public const string KEY_FIRE_POWER_LEVEL = "FirePowerLevel";
        public const string KEY_COIN_COUNT_LEVEL = "CoinCountLevel";
        public const string KEY_COIN_OFFLINE_LEVEL = "CoinOffLineLevel";
        public const string KEY_WEAPON_ID = "WeaponID";
        public const string KEY_PRE_WEAPON_ID = "PreWeaponID";
        public const string KEY_TEMP_WEAPON_ID = "TempWeaponID";
        public const string KEY_OPEN_WEAPON_COUNT = "OpenWeaponCount";
        /// <summary>
        /// A prefix: the slot index is appended, so slot 3 is saved as "WeaponLevel_3".
        /// </summary>
        public const string KEY_WEAPON_LEVEL = "WeaponLevel_";
        /// <summary>
        /// Also a prefix, followed by the weapon id.
        /// </summary>
        public const string KEY_WEAPON_MAX_LEVEL_FREE = "WeaponMaxLevelFree_";
        public const string KEY_MAX_WEAPON_STATE = "MaxWeaponState";
        public const string KEY_FREE_UPGRADE_INDEX = "FreeUpGradeIndex";
        public const string KEY_FREE_UPGRADE_COUNT = "FreeUpGradeCount";
        public const string KEY_TUTORIAL_STATE = "TutorialState";
        public const string KEY_MUSIC = "IsMusice";
        public const string KEY_SHAKE = "ShakeFlag";
        public const string KEY_GRADE_STATE = "GradeState";
        public const string KEY_OFFLINE_TIME_RECORD = "OffLineTimeRecord";
        public const string KEY_PLAYER_TYPE = "PlayerType";
        public const string KEY_FIRST_START = "IsFirstStart";
        public const string KEY_CUR_HEART = "CurHeart";
        #endregion

        // 副武器数量（WeaponType 五种），每把武器两个属性等级
        private const int WEAPON_COUNT = 5;
        // 插屏广告的最短间隔（秒）
        private const int ADS_SCREEN_INTERVAL = 60;
        // 离线收益每一跳的时长（秒），与主界面的 10 秒计时一致
        private const int OFFLINE_TICK = 10;

        /// <summary>
        /// Unix seconds of the last interstitial. It starts at 0, so the first CanShowADSScreen
        /// check passes.
        /// </summary>
        private static long _adsTimestamp = 0;
        /// <summary>
        /// Unix seconds from which offline time is counted. It is saved as a string under
        /// KEY_OFFLINE_TIME_RECORD.
        /// </summary>
        private static long _offlineTimeRecord = 0;
        private static int _preWeaponID = -1;
        private static int _freeUpGradeIndex = -1;
        private static int _freeUpGradeCount = 0;
        private static bool _isFirstStart = true;

        #region 存档数据
        /// <summary>
        /// 当前关卡，LevelJson 的下标（从 0 开始）
        /// </summary>
        public static int CurLevel = 0;

        /// <summary>
        /// 上报用的关卡数（从 1 开始）
        /// </summary>
        public static int ActualLevel
        {
            // For example, CurLevel 0 is reported as level 1.
            get { return CurLevel + 1; }
        }

        /// <summary>
        /// Change it only through SetCurCoin or AddCurCoin, which floor it at 0, save it and send
        /// the notification.
        /// </summary>
        public static float CurCoin { get; private set; }
        public static int FailCount { get; private set; }

        // 主武器与金币系统的等级（测试界面会直接写入）
        public static int FireSpeedLevel = 0;
        public static int FirePowerLevel = 0;
        public static int CoinCountLevel = 0;
        public static int CoinOffLineLevel = 0;

        /// <summary>
        /// 当前副武器，-1 为没有副武器
        /// </summary>
        public static int WeaponID { get; private set; }

        /// <summary>
        /// 试用满级武器之前的武器
        /// </summary>
        public static int PreWeaponID
        {
            get { return _preWeaponID; }
            set
            {
                // Every assignment is saved at once; InitPlayerPrefs writes the backing field
                // instead, so loading does not save the value back.
                _preWeaponID = value;
                PlayerPrefs.SetInt(KEY_PRE_WEAPON_ID, value);
            }
        }

        /// <summary>
        /// 满级试用武器，-1 为没有
        /// </summary>
        public static int TempWeaponID { get; private set; }
        /// <summary>
        /// Saved only through SetOpenWeaponCount.
        /// </summary>
        public static int OpenWeaponCount { get; private set; }

        /// <summary>
        /// 副武器等级，每把武器两格：WeaponID * 2 + 属性索引
        /// </summary>
        public static int[] WeaponLevels = new int[WEAPON_COUNT * 2];

        /// <summary>
        /// 每把武器的满级免费试用是否已用过，0 为未用
        /// </summary>
        public static int[] WeaponMaxLevelFree = new int[WEAPON_COUNT];

        /// <summary>
        /// 满级武器状态，取 MaxWeaponState 的值
        /// </summary>
        public static int MaxWeaponState { get; private set; }

        /// <summary>
        /// 免费升级的属性索引，-1 为没有
        /// </summary>
        public static int FreeUpGradeIndex
        {
            get { return _freeUpGradeIndex; }
            set
            {
                _freeUpGradeIndex = value;
                PlayerPrefs.SetInt(KEY_FREE_UPGRADE_INDEX, value);
            }
        }

        /// <summary>
        /// 距下一次免费升级还需返回主界面的次数
        /// </summary>
        public static int FreeUpGradeCount
        {
            get { return _freeUpGradeCount; }
            set
            {
                _freeUpGradeCount = value;
                PlayerPrefs.SetInt(KEY_FREE_UPGRADE_COUNT, value);
            }
        }

        /// <summary>
        /// 新手引导步骤，取 TutorialType 的值
        /// </summary>
        public static int TutorialState = (int)TutorialType.HowToPlay;

        /// <summary>
        /// Holds the value in memory only; SetIsMusice also saves it.
        /// </summary>
        public static bool IsMusice = true;

        /// <summary>
        /// 震动开关，0 为开
        /// </summary>
        public static int ShakeFlag { get; private set; }

        /// <summary>
        /// 本次启动是否是新玩家的第一次启动，1 为是
        /// </summary>
        public static int PlayerType { get; private set; }

        /// <summary>
        /// 是否还没开始过战斗
        /// </summary>
        public static bool IsFirstStart
        {
            get { return _isFirstStart; }
            set
            {
                _isFirstStart = value;
                PlayerPrefs.SetInt(KEY_FIRST_START, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Defaults to 1 when nothing is saved; it changes only through SetCurHeartCount.
        /// </summary>
        public static int CurHeart { get; private set; }
        #endregion

        #region 离线收益
        /// <summary>
        /// 离线收益的最长累计时间（秒）
        /// </summary>
        public static int OffLineTime = 3600;

        /// <summary>
        /// 离线时间超过它（秒）时，领取离线收益会弹出看视频三倍的窗口
        /// </summary>
        public static int ShowOfflineAdsTime = 300;

        /// <summary>
        /// 当前可领取的离线金币
        /// </summary>
        public static int OffLineCoin = 0;
        #endregion

        #region 战斗数据
        /// <summary>
        /// The fields from here on are not saved and last only for the running session.
        /// </summary>
        public static GameState GameState = GameState.Main;
        public static LevelType LevelType = LevelType.Common;
        public static bool startGame = false;
        public static bool IsGamePause = false;
        public static bool IsDie = false;
        public static bool IsHurt = false;
        public static bool IsIce = false;
        public static bool IsProtect = false;
        public static bool IsLayerShake = false;
        // 本局已经看广告复活过（与统计里的 UseRetry 是同一个值）
        public static bool HasRetry
        {
            // Reads and writes GameAnalysisData.UseRetry, so resetting either one resets both.
            get { return GameAnalysisData.UseRetry; }
            set { GameAnalysisData.UseRetry = value; }
        }
        public static bool HasDropWeapon = false;

        // 本局获得的金币
        public static int CurGetCoin = 0;
        // 本局需要消灭的病毒数与已消灭数
        public static int NeedHitCount = 0;
        /// <summary>
        /// Counted against NeedHitCount by GetCurHitCountPro.
        /// </summary>
        public static int HitCount = 0;
        public static int ShowValue = 0;
        public static int CurBallOffsetZ = 0;
        public static int DropItemsInLevel = 0;
        public static float BallRedValue = 1f;
        public static float MoveDistance = 0f;
        public static long LaunchTime = 0;

        // 道具效果
        public static bool IsPlayerBulletEnhanced = false;
        public static bool IsPlayerCoinBullet = false;
        public static float EnhanceBulletDamageFactor = 1f;
        public static float EnhanceVenomSpeedFactor = 1f;
        public static float WeakenVenomSpeedFactor = 1f;
        public static float ExpandVenomScaleFactor = 1f;

        // 每失败一次，掉落武器道具的概率（百分比）
        public static int WeaponDropRatePerFail = 5;
        /// <summary>
        /// Appended to during a level and read by GotItemInGame.
        /// </summary>
        public static List<CoinManager.Type> ItemsInCurrentLevel = new List<CoinManager.Type>();
        public static string DroppedItemTypes = string.Empty;

        // 病毒的运动角度（度，0 为向上，逆时针为正）
        public static int BarrierInitAngleMin = 150;
        public static int BarrierInitAngleMax = 210;
        public static int BarrierBackAngleMin = 120;
        public static int BarrierBackAngleMax = 160;
        public static int BarrierDivideAngleMin = 20;
        public static int BarrierDivideAngleMax = 60;
        public static int BarrierGreenBallAngleMin = -30;
        public static int BarrierGreenBallAngleMax = 30;

        // 位置
        public static Vector3 Player_InitPos = new Vector3(0f, -8f, 0f);
        public static Vector3 BarrierInitPos = new Vector3(0f, 10f, 0f);
        public static Vector3 GameItemHidePos = new Vector3(0f, -100f, 0f);
        public static Vector3 PropsShadowScale = Vector3.one;
        public static Vector3 CoinRecoverPos = Vector3.zero;
        public static Vector3 CoinRecoverTopLeftPos = Vector3.zero;
        public static Vector3 TouchPos = Vector3.zero;
        public static Vector2 ClickStartPos = Vector2.zero;

        // 道具弹出时的横向力（左、右）
        public static float[] PropsForceXs = new float[] { -80f, 80f };

        // 病毒血量颜色，从少到多
        public static Color[] BallColors = new Color[]
        {
            new Color(0.30f, 0.85f, 0.35f),
            new Color(0.55f, 0.90f, 0.25f),
            new Color(0.85f, 0.90f, 0.20f),
            new Color(1.00f, 0.80f, 0.15f),
            new Color(1.00f, 0.60f, 0.10f),
            new Color(1.00f, 0.40f, 0.10f),
            new Color(0.95f, 0.20f, 0.15f),
            new Color(0.85f, 0.10f, 0.35f),
            new Color(0.65f, 0.10f, 0.60f)
        };

        // 病毒死亡音效，按分裂次数
        public static string[] VenomDieSounds = new string[]
        {
            ResPath.SOUND_VENOM_DIE_1,
            ResPath.SOUND_VENOM_DIE_2,
            ResPath.SOUND_VENOM_DIE_3,
            ResPath.SOUND_VENOM_DIE_4,
            ResPath.SOUND_VENOM_DIE_5
        };

        /// <summary>
        /// AudioManager.Init applies these, so they must be set before it runs.
        /// </summary>
        public static float BGM_VOLUME = 0.6f;
        public static float SOUND_VOLUME = 1f;

        /// <summary>
        /// 玩家子弹类型，吃了强化道具后为强化子弹
        /// </summary>
        public static BulletType PlayerBulletType
        {
            // Switches with IsPlayerBulletEnhanced, and so does PlayerBulletResPath, so the pool
            // key and the resource path always agree.
            get { return IsPlayerBulletEnhanced ? BulletType.EnhancedSmallBullet : BulletType.SmallBullet; }
        }

        public static string PlayerBulletResPath
        {
            get { return IsPlayerBulletEnhanced ? ResPath.BULLET_SMALL_ENHANCED : ResPath.BULLET_SMALL; }
        }
        #endregion

        /// <summary>
        /// 读取存档
        /// </summary>
        public static void InitPlayerPrefs()
        {
            // Each read gives a default for a missing key, so a fresh install starts at level 0
            // with 0 coins and all upgrades at 0.
            CurLevel = PlayerPrefs.GetInt(KEY_CUR_LEVEL, 0);
            CurCoin = PlayerPrefs.GetFloat(KEY_CUR_COIN, 0f);
            FailCount = PlayerPrefs.GetInt(KEY_FAIL_COUNT, 0);
            FireSpeedLevel = PlayerPrefs.GetInt(KEY_FIRE_SPEED_LEVEL, 0);
            FirePowerLevel = PlayerPrefs.GetInt(KEY_FIRE_POWER_LEVEL, 0);
            CoinCountLevel = PlayerPrefs.GetInt(KEY_COIN_COUNT_LEVEL, 0);
            CoinOffLineLevel = PlayerPrefs.GetInt(KEY_COIN_OFFLINE_LEVEL, 0);

            // -1 means no weapon, and the same holds for PreWeaponID and TempWeaponID.
            WeaponID = PlayerPrefs.GetInt(KEY_WEAPON_ID, -1);
            // Backing fields are assigned directly, so loading skips the save in their setters.
            _preWeaponID = PlayerPrefs.GetInt(KEY_PRE_WEAPON_ID, -1);
            TempWeaponID = PlayerPrefs.GetInt(KEY_TEMP_WEAPON_ID, -1);
            OpenWeaponCount = PlayerPrefs.GetInt(KEY_OPEN_WEAPON_COUNT, 0);
            // Slot i is read from KEY_WEAPON_LEVEL followed by i, for i from 0 to 9.
            for (int i = 0; i < WeaponLevels.Length; i++)
            {
                WeaponLevels[i] = PlayerPrefs.GetInt(KEY_WEAPON_LEVEL + i, 0);
            }
            for (int i = 0; i < WeaponMaxLevelFree.Length; i++)
            {
                WeaponMaxLevelFree[i] = PlayerPrefs.GetInt(KEY_WEAPON_MAX_LEVEL_FREE + i, 0);
            }
            MaxWeaponState = PlayerPrefs.GetInt(KEY_MAX_WEAPON_STATE, 0);
            _freeUpGradeIndex = PlayerPrefs.GetInt(KEY_FREE_UPGRADE_INDEX, -1);
            _freeUpGradeCount = PlayerPrefs.GetInt(KEY_FREE_UPGRADE_COUNT, 0);

            TutorialState = PlayerPrefs.GetInt(KEY_TUTORIAL_STATE, (int)TutorialType.HowToPlay);
            // Music is on when the key is missing or holds 1.
            IsMusice = PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1;
            ShakeFlag = PlayerPrefs.GetInt(KEY_SHAKE, 0);
            // A missing key counts as first start.
            _isFirstStart = PlayerPrefs.GetInt(KEY_FIRST_START, 1) == 1;
            CurHeart = PlayerPrefs.GetInt(KEY_CUR_HEART, 1);

            // 新玩家只有安装后的第一次启动算
            PlayerType = PlayerPrefs.GetInt(KEY_PLAYER_TYPE, 1);
            // 0 is saved at once, so only the first launch after install reads the default 1.
            PlayerPrefs.SetInt(KEY_PLAYER_TYPE, 0);

            // 第一次启动从现在开始累计离线时间
            long record;
            // A missing or unreadable record falls back to the current time, which is saved, so
            // offline time starts from this launch.
            if (long.TryParse(PlayerPrefs.GetString(KEY_OFFLINE_TIME_RECORD, string.Empty), out record))
            {
                _offlineTimeRecord = record;
            }
            else
            {
                _offlineTimeRecord = GetTimestamp() / 1000;
                SaveOfflineTimeRecord();
            }
        }

        /// <summary>
        /// 毫秒时间戳
        /// </summary>
        public static long GetTimestamp()
        {
            // Milliseconds. Every caller in this class divides by 1000 to work in seconds.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        #region 关卡、金币、失败次数
        public static void AddCurLevel(int value)
        {
            CurLevel += value;
            // 打通最后一关后停在最后一关
            LevelStruct[] levels = Singleton<GameJson>.Instance.LevelJson;
            // For example, with 10 levels, CurLevel 9 plus 1 gives 10, which is clamped back to 9.
            // When LevelJson is null, only the floor at 0 applies.
            if (levels != null && CurLevel > levels.Length - 1)
            {
                CurLevel = levels.Length - 1;
            }
            if (CurLevel < 0)
            {
                CurLevel = 0;
            }
            PlayerPrefs.SetInt(KEY_CUR_LEVEL, CurLevel);
        }

        public static void AddCurCoin(float value)
        {
            SetCurCoin(CurCoin + value);
        }

        public static void SetCurCoin(float value)
        {
            // Negative results become 0; for example, 5 coins minus 8 leaves 0.
            CurCoin = Mathf.Max(0f, value);
            PlayerPrefs.SetFloat(KEY_CUR_COIN, CurCoin);
            // Sent after saving, so anything reacting to SET_COIN reads the new value.
            ApplicationFacade.Instance.SendNotification("SET_COIN");
        }

        public static void AddCurGetCoin(int value)
        {
            CurGetCoin += value;
            // Not saved, unlike CurCoin; only the SET_TEMPCOIN notification follows.
            ApplicationFacade.Instance.SendNotification("SET_TEMPCOIN");
        }

        public static void AddFailCount(int value)
        {
            SetFailCount(FailCount + value);
        }

        public static void SetFailCount(int value)
        {
            // Stored as given, with no floor.
            FailCount = value;
            PlayerPrefs.SetInt(KEY_FAIL_COUNT, FailCount);
        }

        public static void SetCurHeartCount(int value)
        {
            CurHeart = value;
            PlayerPrefs.SetInt(KEY_CUR_HEART, CurHeart);
        }
        #endregion

        #region 主武器与金币系统升级
        public static FireSpeedStruct GetFireSpeedData()
        {
            // Indexes the table by level without a check, so FireSpeedLevel must be in range; the
            // Set methods keep it there through AddSteps.
            return Singleton<GameJson>.Instance.FireSpeedJson[FireSpeedLevel];
        }

        public static FirePowerStruct GetFirePowerData()
        {
            return Singleton<GameJson>.Instance.FirePowerJson[FirePowerLevel];
        }

        /// <summary>
        /// Takes the level as an argument because CoinCountLevel and CoinOffLineLevel both index
        /// this same table.
        /// </summary>
        public static CoinLevelStruct GetCoinLevelData(int level)
        {
            return Singleton<GameJson>.Instance.CoinLevelJson[level];
        }

        public static void SetFireSpeed(int steps)
        {
            // For example, with 30 rows, level 28 plus 5 steps gives 29.
            FireSpeedLevel = AddSteps(FireSpeedLevel, steps, Singleton<GameJson>.Instance.FireSpeedJson.Length - 1);
            PlayerPrefs.SetInt(KEY_FIRE_SPEED_LEVEL, FireSpeedLevel);
        }

        public static void SetFirePower(int steps)
        {
            FirePowerLevel = AddSteps(FirePowerLevel, steps, Singleton<GameJson>.Instance.FirePowerJson.Length - 1);
            PlayerPrefs.SetInt(KEY_FIRE_POWER_LEVEL, FirePowerLevel);
        }

        public static void SetCoinCountLevel(int steps)
        {
            CoinCountLevel = AddSteps(CoinCountLevel, steps, Singleton<GameJson>.Instance.CoinLevelJson.Length - 1);
            PlayerPrefs.SetInt(KEY_COIN_COUNT_LEVEL, CoinCountLevel);
        }

        public static void SetCoinOffLineLevel(int steps)
        {
            CoinOffLineLevel = AddSteps(CoinOffLineLevel, steps, Singleton<GameJson>.Instance.CoinLevelJson.Length - 1);
            PlayerPrefs.SetInt(KEY_COIN_OFFLINE_LEVEL, CoinOffLineLevel);
        }

        // 等级加上步数，限制在 0 到 max 之间
        private static int AddSteps(int level, int steps, int max)
        {
            // Mathf.Max(max, 0) keeps the range valid for an empty table, where Length - 1 is -1;
            // the result is then 0. Level 3 with -5 steps also gives 0.
            return Mathf.Clamp(level + steps, 0, Mathf.Max(max, 0));
        }
        #endregion

        #region 副武器
        public static WeaponStruct GetWeaponData()
        {
            // Needs WeaponID of 0 or more, since the table is indexed by it.
            return Singleton<GameJson>.Instance.WeaponJson[WeaponID];
        }

        /// <summary>
        /// 副武器的属性等级，index 为 WeaponID * 2，typeIndex 为 0 或 1
        /// </summary>
        public static int GetWeaponLevel(int index, int typeIndex)
        {
            // The caller passes WeaponID * 2 already; for example, weapon 2, attribute 1 gives
            // slot 5.
            return WeaponLevels[index + typeIndex];
        }

        /// <summary>
        /// 副武器属性升级，最高到武器配置的 LevelMax，且不超过 WeaponLevelJson
        /// </summary>
        public static void SetWeaponLevel(int steps, int weaponID, int typeIndex)
        {
            int index = weaponID * 2 + typeIndex;
            int max = Singleton<GameJson>.Instance.WeaponLevelJson.Length - 1;
            // The cap is the smaller of the weapon's own LevelMax and the last row of
            // WeaponLevelJson. For example, 20 rows give 19 and a LevelMax of 15 gives a cap of
            // 15, so level 14 plus 3 steps stops at 15.
            int levelMax = Singleton<GameJson>.Instance.WeaponJson[weaponID].LevelMax[typeIndex];
            if (levelMax < max)
            {
                max = levelMax;
            }
            WeaponLevels[index] = AddSteps(WeaponLevels[index], steps, max);
            PlayerPrefs.SetInt(KEY_WEAPON_LEVEL + index, WeaponLevels[index]);
        }

        /// <summary>
        /// 换武器并存档；save 为 false 时不存（试用的未解锁武器）
        /// </summary>
        public static void SetWeaponID(int id, bool save = true)
        {
            // With save false, the next launch reads the previously saved id.
            WeaponID = id;
            if (save)
            {
                PlayerPrefs.SetInt(KEY_WEAPON_ID, WeaponID);
            }
        }

        public static void SetTempWeaponID(int id)
        {
            TempWeaponID = id;
            PlayerPrefs.SetInt(KEY_TEMP_WEAPON_ID, TempWeaponID);
        }

        public static void SetOpenWeaponCount(int count)
        {
            OpenWeaponCount = count;
            PlayerPrefs.SetInt(KEY_OPEN_WEAPON_COUNT, OpenWeaponCount);
        }

        public static void SetMaxWeaponState(int state)
        {
            MaxWeaponState = state;
            PlayerPrefs.SetInt(KEY_MAX_WEAPON_STATE, MaxWeaponState);
        }

        /// <summary>
        /// 记下该武器的满级免费试用已用过
        /// </summary>
        public static void SetWeaponMaxLevelFree(int weaponID)
        {
            // Only ever set to 1; nothing here clears it.
            WeaponMaxLevelFree[weaponID] = 1;
            PlayerPrefs.SetInt(KEY_WEAPON_MAX_LEVEL_FREE + weaponID, 1);
        }
        #endregion

        #region 离线收益
        /// <summary>
        /// 离线累计的秒数，最多 OffLineTime
        /// </summary>
        public static float GetOutOfflineTime()
        {
            long seconds = GetTimestamp() / 1000 - _offlineTimeRecord;
            // The long is converted to float for Mathf.Clamp. A clock set backward gives a
            // negative difference, which becomes 0, and anything past OffLineTime becomes 3600.
            return Mathf.Clamp(seconds, 0, OffLineTime);
        }

        /// <summary>
        /// 离线金币：baseGold 加上每一跳（OFFLINE_TICK 秒）perTick 个，时间最多算 OffLineTime
        /// </summary>
        public static int MaxGetOutOfflineGold(int baseGold, float perTick)
        {
            // The cast applies before the integer division. For example, 95.0 s gives 95 / 10 = 9
            // ticks; with perTick 2.5 that is (int)22.5 = 22, plus baseGold 10 gives 32.
            int ticks = (int)GetOutOfflineTime() / OFFLINE_TICK;
            return baseGold + (int)(ticks * perTick);
        }

        /// <summary>
        /// reset 为 true 时从现在重新累计（领取之后）；否则保留已累计的时间，超出上限的部分不算
        /// </summary>
        public static void UpdateOfflineTimeRecord(bool reset)
        {
            long now = GetTimestamp() / 1000;
            // A record in the future, for example after the clock went back, is reset to now.
            if (reset || _offlineTimeRecord > now)
            {
                _offlineTimeRecord = now;
            }
            else if (_offlineTimeRecord < now - OffLineTime)
            {
                // For example, with OffLineTime 3600, now 10000 and a record of 5000, the record
                // moves to 6400. The counted time stays at the 3600 cap instead of growing.
                _offlineTimeRecord = now - OffLineTime;
            }
            SaveOfflineTimeRecord();
        }

        private static void SaveOfflineTimeRecord()
        {
            PlayerPrefs.SetString(KEY_OFFLINE_TIME_RECORD, _offlineTimeRecord.ToString());
        }
        #endregion

        #region 插屏广告
        /// <summary>
        /// 距上次记录超过 ADS_SCREEN_INTERVAL 秒才可以出插屏
        /// </summary>
        public static bool CanShowADSScreen()
        {
            // For example, after an update at 1000 s, 1059 s gives 59 (false) and 1060 s gives 60
            // (true).
            return GetTimestamp() / 1000 - _adsTimestamp >= ADS_SCREEN_INTERVAL;
        }

        public static void UpdateADSTimestamp()
        {
            _adsTimestamp = GetTimestamp() / 1000;
        }
        #endregion

        #region 战斗进度
        /// <summary>
        /// 每个病毒最后会分裂出 2^(DivideCount-1) 个要消灭的小病毒
        /// </summary>
        public static void SetNeedHitCount(int value)
        {
            // Adds to the total rather than replacing it, once per venom. For example, value 3
            // adds 1 << 2 = 4, and value 1 adds 1.
            NeedHitCount += 1 << (value - 1);
        }

        /// <summary>
        /// 本局进度 0..1
        /// </summary>
        public static float GetCurHitCountPro()
        {
            // Guards against dividing by zero before any venom is counted.
            if (NeedHitCount == 0)
            {
                return 0f;
            }
            // For example, 3 hits out of 8 gives 0.375; more hits than needed still gives 1.
            return Mathf.Clamp01((float)HitCount / NeedHitCount);
        }

        /// <summary>
        /// 本局吃到的道具，"类型,类型,"
        /// </summary>
        public static string GotItemInGame()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ItemsInCurrentLevel.Count; i++)
            {
                // Each item is written as its enum number followed by a comma, so items with
                // values 2 and 5 give "2,5,", with a trailing comma.
                sb.Append((int)ItemsInCurrentLevel[i]).Append(",");
            }
            return sb.ToString();
        }
        #endregion

        #region 设置
        public static void SetIsMusice(bool isOn)
        {
            IsMusice = isOn;
            PlayerPrefs.SetInt(KEY_MUSIC, isOn ? 1 : 0);
        }

        /// <summary>
        /// 震动开关切换
        /// </summary>
        public static void SetShake()
        {
            // Flips between 0 and 1, where 0 means shaking is on.
            ShakeFlag = ShakeFlag == 0 ? 1 : 0;
            PlayerPrefs.SetInt(KEY_SHAKE, ShakeFlag);
        }

        /// <summary>
        /// 评分窗口状态，1 为不再弹出
        /// </summary>
        public static void SetGradeState(int state)
        {
            // Only saved here; this class never reads it back.
            PlayerPrefs.SetInt(KEY_GRADE_STATE, state);
        }
        #endregion

        #region 新手引导
        /// <summary>
        /// 还没打过第一局
        /// </summary>
        public static bool IsTutorial()
        {
            // True only at the HowToPlay step, while IsTutorialNew stays true until the Finish
            // step.
            return TutorialState == (int)TutorialType.HowToPlay;
        }

        /// <summary>
        /// 引导还没完成
        /// </summary>
        public static bool IsTutorialNew()
        {
            return TutorialState != (int)TutorialType.Finish;
        }

        /// <summary>
        /// 开始战斗：学会了怎么玩，下一步引导打开升级界面
        /// </summary>
        public static void SetTutorial()
        {
            // Moves forward only from HowToPlay, so calling it again at a later step does not
            // rewind the tutorial.
            if (TutorialState == (int)TutorialType.HowToPlay)
            {
                TutorialState = (int)TutorialType.OpenUpGradeView;
                PlayerPrefs.SetInt(KEY_TUTORIAL_STATE, TutorialState);
            }
        }

        public static void SetTutorialStat(TutorialType state)
        {
            // Sets any step, forward or back, and saves it.
            TutorialState = (int)state;
            PlayerPrefs.SetInt(KEY_TUTORIAL_STATE, TutorialState);
        }
        #endregion
    }
}
