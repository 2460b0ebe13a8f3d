/*
 * Holds one string constant for each place a video can be offered: level failure and success,
 * retry, gold, weapon trial, offline gold, and numbered upgrade slots.
 */
namespace jalvoLia{
	public class DataAnalysisConfig
	{
		// 关卡类型
		public const string VEDIO_TYPE_FAILED = "failed";			//关卡失败
		public const string VEDIO_TYPE_SUC = "suc";					//关卡胜利
		public const string VEDIO_TYPE_RETRY = "retry";				//Retry视频
		public const string VEDIO_TYPE_GETGOLD = "getgold";			//获取金币（打开金币窗口）
		public const string VEDIO_TYPE_MAXWEAPON = "maxweapon";		//满级武器试用
		public const string VEDIO_TYPE_OFFLINE_GOLD = "offlinegold";	//获取离线金币
		public const string VEDIO_TYPE_LEVELUP_MAIN1 = "levelup_main_1";
		public const string VEDIO_TYPE_LEVELUP_MAIN2 = "levelup_main_2";
		public const string VEDIO_TYPE_WEAPONLEVELUP1 = "weaponlevelup1";
		public const string VEDIO_TYPE_WEAPONLEVELUP2 = "weaponlevelup2";
		public const string VEDIO_TYPE_GOLDUP1 = "goldup1";
		public const string VEDIO_TYPE_GOLDUP2 = "goldup2";
	}
}
