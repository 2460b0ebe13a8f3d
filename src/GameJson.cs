/*
 * Holds the game's configuration tables as arrays read from JSON text assets under
 * Resources/Config, one file per table. Init loads the main tables and InitTest loads the test
 * weapon table on its own. InitABTest then writes rates from the SDK's A/B keys into CommonJson,
 * so it has to run after Init has filled that table.
 */
using System.Globalization;
using LitJson;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 配置表: 启动时从 Resources/Config/ 下的 JSON 读入
    /// </summary>
    public class GameJson : Singleton<GameJson>
    {
        private const string CONFIG_PATH = "Config/";

        // AB test: the key's answer is the rate to use, "0" or nothing keeps the table's value
        private const string AB_MAX_LEVEL_USE_RATE = "MaxLevelUseRate";
        private const string AB_FREE_UPGRADE_RATE = "FreeUpGradeRate";
        /// <summary>
        /// Indexes into CommonJson: row 0 takes the max-level rate and row 1 the free-upgrade rate,
        /// so the CommonJson table must hold at least two rows in that order.
        /// </summary>
        private const int MAX_LEVEL_USE_RATE = 0;
        private const int FREE_UPGRADE_RATE = 1;

        public LevelStruct[] LevelJson;
        public BarrierCombineStruct[] BarrierCombineJson;
        public VenomStruct[] VenomJson;
        public FireSpeedStruct[] FireSpeedJson;
        public FirePowerStruct[] FirePowerJson;
        public CoinLevelStruct[] CoinLevelJson;
        public CoinStruct[] CoinJson;
        public WeaponStruct[] WeaponJson;
        public WeaponLevelStruct[] WeaponLevelJson;
        public CommonStruct[] CommonJson;
        public TestWeaponStruct[] TestWeaponJson;

        private GameJson()
        {
        }

        /// <summary>
        /// Each table is replaced wholesale, so calling Init again discards any A/B values already
        /// written into CommonJson.
        /// </summary>
        public void Init()
        {
            LevelJson = Load<LevelStruct>("LevelJson");
            BarrierCombineJson = Load<BarrierCombineStruct>("BarrierCombineJson");
            VenomJson = Load<VenomStruct>("VenomJson");
            FireSpeedJson = Load<FireSpeedStruct>("FireSpeedJson");
            FirePowerJson = Load<FirePowerStruct>("FirePowerJson");
            CoinLevelJson = Load<CoinLevelStruct>("CoinLevelJson");
            CoinJson = Load<CoinStruct>("CoinJson");
            WeaponJson = Load<WeaponStruct>("WeaponJson");
            WeaponLevelJson = Load<WeaponLevelStruct>("WeaponLevelJson");
            CommonJson = Load<CommonStruct>("CommonJson");
        }

        public void InitABTest()
        {
            SetABTestValue(AB_MAX_LEVEL_USE_RATE, MAX_LEVEL_USE_RATE);
            SetABTestValue(AB_FREE_UPGRADE_RATE, FREE_UPGRADE_RATE);
        }

        public void InitTest()
        {
            TestWeaponJson = Load<TestWeaponStruct>("TestWeaponJson");
        }

        private void SetABTestValue(string key, int index)
        {
            string value = Singleton<SdkUtils>.Instance.GetABTestKey(key);
            if (string.IsNullOrEmpty(value) || value == "0")
            {
                return;
            }

            double rate;
            // Parsed with the invariant culture, so "1.5" reads as 1.5 on any device locale. Text
            // that does not parse, such as "abc", leaves the table value as it was, while "0.0"
            // passes the string check above and sets the value to 0.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out rate))
            {
                CommonJson[index].Value = rate;
            }
        }

        private static T[] Load<T>(string name)
        {
            TextAsset asset = Resources.Load<TextAsset>(CONFIG_PATH + name);
            // The path is CONFIG_PATH plus the bare table name, e.g. "Config/LevelJson", and the
            // asset's text must be a JSON array of T.
            return JsonMapper.ToObject<T[]>(asset.text);
        }
    }
}
