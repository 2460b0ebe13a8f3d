/*
 * Builds string-keyed parameter dictionaries from the static game state in GameGlobalData and
 * sends them as named events through Singleton<AnalyzeSdk>.Instance.FireBaseOnEvent. Each private
 * helper adds keys to the dictionary it is given and returns that same object. GetBase chains the
 * helpers to assemble the shared fields, and each public Send method then adds its event-specific
 * keys on top. The timing fields are shared state: StartGameTime has to be set and
 * AddTotalGameTime called before SendEndBattle, so that the VALUE key reports the elapsed play
 * time.
 */
using System.Collections.Generic;
namespace jalvoLia
{
    public static class GameAnalysisData
    {
        /// <summary>
        /// Start timestamp in the units returned by GameGlobalData.GetTimestamp; AddTotalGameTime
        /// subtracts it from the current timestamp.
        /// </summary>
        public static long StartGameTime = 0;
        public static long TotalGameTime = 0;
        public static bool UseRetry = false;
        public static void AddTotalGameTime()
        {
            // Overwrites rather than accumulates, so only the span since the last StartGameTime
            // counts.
            TotalGameTime = GameGlobalData.GetTimestamp() - StartGameTime;
        }
        public static int GetTotalGameTime()
        {
            // Integer division by 1000, then a cap at 600; for example 754321 becomes 754 and then
            // 600, while 45999 becomes 45.
            long tmp = TotalGameTime / 1000;
            tmp = tmp > 600 ? 600 : tmp;
            return (int)tmp;
        }
        /// <summary>
        /// needWeapon controls whether the SECOND_WEAPON_* keys are included; SendEndBattle passes
        /// false and leaves them out.
        /// </summary>
        private static Dictionary<string, string> GetBase(bool needWeapon)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (needWeapon)
            {
                data = GetWeaponLv(data);
            }
            data = GetMainWeaponLv(data);
            data = GetGoldAndOfflineLv(data);
            // CurLevel is held zero-based and is reported one-based, so index 0 is sent as "1".
            data["LEVEL"] = (GameGlobalData.CurLevel + 1).ToString();
            data["CUR_GOLD"] = GameGlobalData.CurCoin.ToString();
            data["FailCount"] = GameGlobalData.FailCount.ToString();
            data["VERSION"] = UnityEngine.Application.version;
            data["GameName"] = UnityEngine.Application.productName;
            data["Platform"] = "release";
            return data;
        }
        private static Dictionary<string, string> GetWeaponLv(Dictionary<string, string> data)
        {
            int[] weaponLevels = GameGlobalData.WeaponLevels;
            // Steps two at a time because the array holds pairs, with the level at the even index
            // and the fire value right after it; the pair at i=0 is numbered 1 and the pair at i=2
            // is numbered 3.
            for (int i = 0; i < weaponLevels.Length; i++, i++)
            {
                var index = (i + 1);
                data["SECOND_WEAPON_" + index + "_LEVEL"] = weaponLevels[i].ToString();
                data["SECOND_WEAPON_" + index + "_FIRE"] = weaponLevels[i + 1].ToString();
            }
            return data;
        }
        private static Dictionary<string, string> GetMainWeaponLv(Dictionary<string, string> data)
        {
            data["MAIN_WEAPON_LEVEL"] = GameGlobalData.FireSpeedLevel.ToString();
            data["MAIN_WEAPON_FIRE"] = GameGlobalData.FirePowerLevel.ToString();
            return data;
        }
        private static Dictionary<string, string> GetGoldAndOfflineLv(Dictionary<string, string> data)
        {
            data["CoinCountLevel"] = GameGlobalData.CoinCountLevel.ToString();
            data["CoinOffLineLevel"] = GameGlobalData.CoinOffLineLevel.ToString();
            return data;
        }
        public static void SendLoginStart(int newGuide)
        {
            // Unlike the other events, no GetBase fields are added, so only NewGuide is sent.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["NewGuide"] = newGuide.ToString();
            Singleton<AnalyzeSdk>.Instance.FireBaseOnEvent("SessionStart", data);
        }
        public static void SendLoginSuc(int newGuide, int time)
        {
            Dictionary<string, string> data = GetBase(true);
            data["NewGuide"] = newGuide.ToString();
            data["Time"] = time.ToString();
            Singleton<AnalyzeSdk>.Instance.FireBaseOnEvent("SessionStartSuc", data);
        }
        public static void SendStartBattle(int newGuide)
        {
            Dictionary<string, string> data = GetBase(true);
            data["NewGuide"] = newGuide.ToString();
            Singleton<AnalyzeSdk>.Instance.FireBaseOnEvent("LevelStart", data);
        }
        public static void SendEndBattle(int suc, float process)
        {
            // Passes false, so weapon pair keys are left out while main weapon, coin, level and
            // version fields stay.
            Dictionary<string, string> data = GetBase(false);
            data["SUCCESS"] = suc.ToString();
            data["SCORE"] = GameGlobalData.NeedHitCount.ToString();
            data["DPS"] = Singleton<PlayerManager>.Instance.GetOutputFire().ToString();
            // Uses the capped seconds from GetTotalGameTime, so it relies on AddTotalGameTime
            // having run first.
            data["VALUE"] = GetTotalGameTime().ToString();
            data["PROCESS"] = process.ToString();
            data["UseRetry"] = UseRetry ? "1" : "0";
            // Reports "1" whenever a temporary weapon id is set, meaning any value other than -1.
            data["MaxWeapon"] = GameGlobalData.TempWeaponID == -1 ? "0" : "1";
            Singleton<AnalyzeSdk>.Instance.FireBaseOnEvent("LevelEnd", data);
        }
        public static void SendRetry(float process)
        {
            Dictionary<string, string> data = GetBase(true);
            data["PROCESS"] = process.ToString();
            data["SCORE"] = GameGlobalData.NeedHitCount.ToString();
            data["DPS"] = Singleton<PlayerManager>.Instance.GetOutputFire().ToString();
            Singleton<AnalyzeSdk>.Instance.FireBaseOnEvent("Retry", data);
        }
    }
}
