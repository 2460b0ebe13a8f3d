using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 友盟配置表
/// </summary>
namespace jalvoLia
{
    /// <summary>
    /// Analytics event names and their attributes. Each attribute is "key@value". Entries with {0}
    /// are filled through string.Format before sending.
    /// </summary>
    public class UmConfig
    {
		//事件：GameBaseLoad
		public const string GAMEBASELOAD = "GameBaseLoad";							//事件名
		/// <summary>
		/// One event name, with a type attribute that separates a first launch from later ones.
		/// </summary>
		public const string GAMEBASELOAD_FIRST = "type@新手启动游戏";				//事件属性	key-type  value -新手启动游戏
		public const string GAMEBASELOAD_NOT_FIRST = "type@启动游戏";				//事件属性	key-type  value -启动游戏

        //事件：GameBaseLoadTime
        public const string GAMEBASELOADTIME = "GameBaseLoadTime";    //事件名
        /// <summary>
        /// The same first-time split, applied to the load-time event.
        /// </summary>
        public const string GAMEBASELOADTIME_FIRST = "type@新手第一次加载";         //事件属性	key-type  value -新手第一次加载
        public const string GAMEBASELOADTIME_NOT_FIRST = "type@加载";               //事件属性	key-type  value -加载

        //事件：GameBaseLoadSuc
        public const string GAMEBASELOADSUC = "GameBaseLoadSuc";					//事件名
		public const string GAMEBASELOADSUC_FIRST = "type@新手登录首页";			//事件属性	key-type  value -新手登录首页
		public const string GAMEBASELOADSUC_NOT_FIRST = "type@登录首页";			//事件属性	key-type  value -登录首页

		//事件：GameBaseBattle
		public const string GAMEBASEBATTLE = "GameBaseBattle";						//事件名
		public const string GAMEBASEBATTLE_FIRST = "type@新手战斗";				//事件属性	key-type  value -新手战斗
		public const string GAMEBASEBATTLE_NOT_FIRST = "type@战斗";				//事件属性	key-type  value -战斗

		//事件：StartBattle
		public const string START_BATTLE = "StartBattle";							//事件名

		//事件：Click
		public const string CLICK = "Click";										//事件名
		//属性1：
		public const string CLICK_FIRESPEED_TAB = "type@发射速度Tab";				//key-type	value-点击 - 发射速度Tab
		/// <summary>
		/// Each Click event carries one of these attributes, naming the control that was pressed.
		/// </summary>
		public const string CLICK_FIRESPEED_UPDATEGRADE = "type@发射速度升级按钮";	//key-type	value-点击 - 发射速度升级按钮
		public const string CLICK_FIREPOWER_TAB = "type@火力Tab";					//key-type	value-点击 - 火力Tab
		public const string CLICK_FIREPOWER_UPDATEGRADE = "type@火力升级按钮";		//key-type	value-点击 - 火力升级按钮
		public const string CLICK_HEART_TAB = "type@生命Tab";						//key-type	value-点击 - 生命Tab
		public const string CLICK_HEART_UPDATEGRADE = "type@点击生命按钮";			//key-type	value-点击 - 生命升级按钮
		public const string CLICK_OFFLINE_TAB = "type@离线Tab";						//key-type	value-点击 - 离线Tab
		public const string CLICK_OFFLINE_UPDATEGRADE = "type@点击离线按钮";		//key-type	value-点击 - 离线升级按钮
		public const string CLICK_PAUSE = "type@暂停按钮";							//key-type	value-点击 - 暂停按钮
        public const string CLICK_AGAIN = "type@重玩";                              //key-type	value-点击 - 重玩按钮
        public const string CLICK_CONTINUE = "type@复活";							//key-type	value-点击 - 继续刷怪按钮
		public const string CLICK_RESULT = "type@结算获取金币";						//key-type	value-点击 - 结算获取金币按钮
		public const string CLICK_RESULT_AD = "type@结算看视频获取金币";			//key-type	value-点击 - 结算看视频按钮金币翻倍

		//属性2：
		public int lvid;					//key-lvId 当前关卡ID
		/// <summary>
		/// These fields are not read by SetCommonParam, which takes its values from global data
		/// directly.
		/// </summary>
		public int failedTimes;				//key-failedTimes 当前关卡失败次数
		public int curGold;					//key-curGold 当前剩余金币
		public int speedLv;					//key-SpeedLv 当前机枪射速Lv
		public int fireLv;					//key-FireLv 当前机枪火力Lv
		public int totalFireValue;			//key-totalFireValue 当前射速（点击选中）
		public int life;					//key-life 当前剩余生命

		//事件：BattleSuc
		public const string BATTLESUC = "BattleSuc";								//事件名
		/// <summary>
		/// {0} is the failure count, e.g. 2 gives "failedtimes@2". Keys are case-sensitive, so each
		/// spelling is sent as written.
		/// </summary>
		public const string BATTLESUC_FAILTIMES = "failedtimes@{0}";				//失败次数		key-failedtimes @失败次数
		public const string BATTLESUC_LEVEL = "lvId@{0}";							//当前关卡		key-lvId @关卡Id	

		//事件：BattleFailed
		public const string BATTLEFAILED = "BattleFailed";							//事件名
		/// <summary>
		/// {0} is the progress value reached.
		/// </summary>
		public const string BATTLEFAILED_PROGRESS = "progress@{0}";					//获胜城区		key-progress @获胜城区
		public const string BATTLEFAILED_LEVEL = "lvId@{0}";						//当前关卡		key-lvId @关卡Id

		//事件：BattleRetry
		public const string BATTLERETRY = "BattleRetry";							//事件名
		public const string BATTLERETRY_PROGRESS = "progress@{0}";					//获胜城区		key-progress @获胜城区
		public const string BATTLERETRY_LEVEL = "lvId@{0}";							//当前关卡		key-lvId @关卡Id
		/// <summary>
		/// {0} is the type of the item used.
		/// </summary>
		public const string BATTLERETRY_USEITEM = "useItem@{0}";					//使用道具		key-useItem @道具类型

		//事件：Grownup
		public const string GROWNUP = "Grownup";									//事件名				
		/// <summary>
		/// Several values repeat across events, e.g. the same speed type string in Grownup and
		/// GrownupWeapon. Only the event name tells them apart.
		/// </summary>
		public const string GROWNUP_FIRESPEED = "type@射速";						// 类型
		public const string GROWNUP_FIRESPEED_LEVEL = "lvId@{0}";					//current关卡
		public const string GROWNUP_FIRESPEED_FAILTIMES = "failedTimes@{0}";		//current失败次数
		public const string GROWNUP_FIRESPEED_COST = "cost@{0}";					//升级花费
		public const string GROWNUP_FIRESPEED_GOLD = "curGold@{0}";					//current金币
		public const string GROWNUP_FIREPOWER = "type@火力";						// 类型
		public const string GROWNUP_FIERPOWER_LEVEL = "lvId@{0}";					//current关卡
		public const string GROWNUP_FIERPOWER_FAILTIMES = "failedTimes@{0}";		//current失败次数
		public const string GROWNUP_FIERPOWER_COST = "cost@{0}";					//升级花费
		public const string GROWNUP_FIERPOWER_GOLD = "curGold@{0}";					//current金币
		public const string GROWNUP_HEART = "type@生命";							// 类型
		public const string GROWNUP_HEART_LEVEL = "lvId@{0}";						//current关卡
		public const string GROWNUP_HEART_FAILTIMES = "failedTimes@{0}";			//current失败次数
		public const string GROWNUP_HEART_COST = "cost@{0}";						//升级花费
		public const string GROWNUP_HEART_GOLD = "curGold@{0}";						//current金币
		public const string GROWNUP_OFFLINE = "type@离线";							// 类型
		public const string GROWNUP_OFFLINE_LEVEL = "lvId@{0}";						//current关卡
		public const string GROWNUP_OFFLINE_FAILTIMES = "failedTimes@{0}";			//current失败次数
		public const string GROWNUP_OFFLINE_COST = "cost@{0}";						//升级花费
		public const string GROWNUP_OFFLINE_GOLD = "curGold@{0}";					//current金币
		public const string GROWNUP_GOLD = "type@金币";								// 类型
		public const string GROWNUP_GOLD_COST = "cost@{0}";							//升级花费

		//事件：GrownupWeapon
		public const string GROWNUPWEAPON = "GrownupWeapon";						//事件名
		public const string GROWNUPWEAPON_WEAPONID = "id@{0}";						// 副武器id
		public const string GROWNUPWEAPON_FIRESPEED = "type@射速";					// 类型
		public const string GROWNUPWEAPON_FIRESPEED_COST = "cost@{0}";				//升级花费
		public const string GROWNUPWEAPON_FIREPOWER = "type@火力";					// 类型
		public const string GROWNUPWEAPON_FIERPOWER_COST = "cost@{0}";				//升级花费

		//事件：ADSVideoReward
		public const string ADSVIDEOREWARD = "ADSVideoReward";						//事件名
		// 类型：
		public const string ADSVIDEOREWARD_FIRESPEED = "type@射速升级";				// 类型：射速升级
		public const string ADSVIDEOREWARD_FIREPOWER = "type@火力升级";				// 类型：火力升级
		public const string ADSVIDEOREWARD_HEART = "type@生命+1";					// 类型：生命增加
		public const string ADSVIDEOREWARD_OFFLINE = "type@离线升级";				// 类型：离线升级
		public const string ADSVIDEOREWARD_OFFLINE_GOLD = "type@离线金币";			// 类型：领取金币
		public const string ADSVIDEOREWARD_CONTINUE = "type@复活";					// 类型：继续刷怪
		public const string ADSVIDEOREWARD_RESULT = "type@结算界面获取金币";		// 类型：结算界面获取金币
		public const string ADSVIDEOREWARD_WEAPONFIRESPEED = "type@副武器射速升级";	// 类型：副武器射速升级
		public const string ADSVIDEOREWARD_WEAPONFIREPOWER = "type@副武器火力升级";	// 类型：副武器火力升级
		public const string ADSVIDEOREWARD_GOLD = "type@金币系统升级";				// 类型：金币系统升级
		public const string ADSVIDEOREWARD_MAXWEAPON = "type@满级试用";				// 类型：满级试用

		//事件：ADSVideoScreen
		public const string ADSVIDEOSCREEN = "ADSVideoScreen";						//事件名
		// 类型：
		public const string ADSVIDEOSCREEN_SUCCESS = "type@关卡胜利";				// 类型：关卡胜利
		public const string ADSVIDEOSCREEN_FAIL = "type@关卡失败后";				// 类型：关卡失败
		public const string ADSVIDEOSCREEN_PAUSE = "type@点击暂停";					// 类型：暂停

		//事件：GetADSFailed
		public const string GETADSFAILED = "GetADSFailed";							//事件名
		/// <summary>
		/// Only the type number separates a video failure (1) from an interstitial one (2).
		/// </summary>
		public const string GETADSFAILED_VIDEO = "type@1";							// 类型：获取广告失败  视频
		public const string GETADSFAILED_INTER = "type@2";							// 类型：获取广告失败  插屏

		//事件：ADSVedioMaxWeapon
		public const string ADSVIDEOREWARD_MAX_WEAPON = "ADSVedioMaxWeapon";		//事件名
		public const string ADSVIDEOREWARD_MAX_WEAPON_ID = "id@{0}";				//key-id  副武器Id

		//事件：GetOfflineGold
		public const string GETOFFLINEGOLD = "GetOfflineGold";						//事件名
		/// <summary>
		/// {0} is 0 or 1.
		/// </summary>
		public const string GETOFFLINEGOLD_ADS = "video@{0}";						//key-video  0失败，1成功

		/// <summary>
		/// Returns the seven shared attributes in a fixed order: level, fail count, coins, speed
		/// level, fire level, total fire and life. totalFireValue arrives already as text.
		/// </summary>
		private static List<string> SetCommonParam(int lvId, int failedTimes, int curGold,
			int speedLv, int fireLv, string totalFireValue, int life)
		{
			List<string> temp = new List<string> ();
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_LvId, lvId));							//"lvId@{0}"
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_FailedTimes, failedTimes));			//"failedTimes@{0}"
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_CurGold, curGold));					//"curGold@{0}"
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_SpeedLv, speedLv));					//"speedLv@{0}"
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_FireLv, fireLv));						//"fireLv@{0}"
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_TotalFireValue, totalFireValue));		//"totalFireValue@{0}"
			temp.Add (string.Format (UmConfig.GAME_COMMOND_PARAM_Life, life));							//"life@{0}"
			return temp;
		}

		/// <summary>
		/// These format strings supply the keys for SetCommonParam. Receivers match on these exact
		/// spellings.
		/// </summary>
		public const string GAME_COMMOND_PARAM_LvId = "lvId@{0}";
		public const string GAME_COMMOND_PARAM_FailedTimes = "failedTimes@{0}";
		public const string GAME_COMMOND_PARAM_CurGold = "curGold@{0}";
		public const string GAME_COMMOND_PARAM_SpeedLv = "speedLv@{0}";									//发射速度
		public const string GAME_COMMOND_PARAM_FireLv = "fireLv@{0}";									//火力
		public const string GAME_COMMOND_PARAM_TotalFireValue = "totalFireValue@{0}";					//射速
		public const string GAME_COMMOND_PARAM_Life = "life@{0}";										//生命

		public static List<string> SetCommonParam()
		{
			// Reads global state at call time. CurCoin is cast to int, which drops any fraction,
			// e.g. 12.7 becomes 12.
			return UmConfig.SetCommonParam (
				GameGlobalData.CurLevel, 
                GameGlobalData.FailCount,
                (int)GameGlobalData.CurCoin,
				GameGlobalData.FireSpeedLevel,
				GameGlobalData.FirePowerLevel, 
				PlayerManager.Instance.GetOutputFire().ToString(), 
				GameGlobalData.CurHeart);
		}
	}
}
