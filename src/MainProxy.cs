/*
 * Carries out the three upgrade tracks on the main screen: carrier fire speed and power, the
 * selected weapon's two properties, and the coin system's coin count and offline income. Each
 * public entry point builds an UpGradeVO from the current data and pays for it, either by
 * subtracting its cost from the coin total or by clearing the free-upgrade offer. It then runs a
 * shared step that spawns an effect, raises the level by STEPS, plays a sound and reports
 * analytics. The cost is read into the VO before the level changes, so the amount charged and
 * logged is the price at the level being left. All state read and written lives in GameGlobalData
 * and the singletons.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class MainProxy : Proxy, IProxy
    {
        /// <summary>
        /// Effect spawned near the leader on every upgrade; one instance is created in the
        /// constructor and Spawn is called on it each time.
        /// </summary>
        private UpGradeEffect _upgradeEff;

        /// <summary>
        /// Number of levels each upgrade adds, passed both to the VO's onUpGrade delegate and to
        /// SetWeaponLevel.
        /// </summary>
        private const int STEPS = 1;
        private int _weaponIndex;

        public MainProxy(string NAME) : base(NAME)
        {
            _upgradeEff = new UpGradeEffect();
        }

        /// <summary>
        /// 航母的免费升级
        /// </summary>
        public void MainUpGradeByFree(object type)
        {
            // The VO is built before the free-upgrade state is reset, so the cost it carries into
            // the analytics report is the current level's price even though nothing is charged.
            UpGradeVO vo = GetMainUpGradeVO(type);
            SetFreeUpGrade();
            // The free path passes true for isADS, so the analytics and server reports record free
            // upgrades as video-rewarded ones.
            MainUpGrade(vo, true);
        }

        /// <summary>
        /// 航母的金币升级
        /// </summary>
        public void MainUpGradeByCoin(object type)
        {
            UpGradeVO vo = GetMainUpGradeVO(type);
            // Paid path: the cost captured in the VO is subtracted from the coin total before the
            // level rises, so the charge is the price at the current level.
            GameGlobalData.AddCurCoin(-vo.cost);
            MainUpGrade(vo, false);
        }

        /// <summary>
        /// 武器的免费升级
        /// </summary>
        public void WeaponUpGradeByFree(object type)
        {
            UpGradeVO vo = GetWeaponUpGradeVO(type);
            SetFreeUpGrade();
            // WeaponUpGarde writes the level through SetWeaponLevel rather than a delegate, since
            // GetWeaponUpGradeVO never sets onUpGrade.
            WeaponUpGarde(vo, true);
        }

        /// <summary>
        /// 武器的金币升级
        /// </summary>
        public void WeaponUpGradeByCoin(object type)
        {
            UpGradeVO vo = GetWeaponUpGradeVO(type);
            GameGlobalData.AddCurCoin(-vo.cost);
            WeaponUpGarde(vo, false);
        }

        /// <summary>
        /// 金币系统的金币升级
        /// </summary>
        public void CoinUpGradeByCoin(object type)
        {
            UpGradeVO vo = GetCoinUpGradeVO(type);
            GameGlobalData.AddCurCoin(-vo.cost);
            CoinUpGrade(vo, false);
        }

        /// <summary>
        /// 金币系统的免费升级
        /// </summary>
        public void CoinUpGradeByFree(object type)
        {
            UpGradeVO vo = GetCoinUpGradeVO(type);
            SetFreeUpGrade();
            CoinUpGrade(vo, true);
        }

        /// <summary>
        /// Uses up the current free-upgrade offer: the index goes back to -1 so no property is
        /// marked free, and the count is set to 2. PropertyProxy.SetFreeUpGrade rolls a new offer
        /// only when the index is -1 and the count is 0, so no new offer can appear until the count
        /// is brought back down to 0.
        /// </summary>
        public void SetFreeUpGrade()
        {
            GameGlobalData.FreeUpGradeIndex = -1;
            GameGlobalData.FreeUpGradeCount = 2;
        }

        //航母系统升级
        private void MainUpGrade(UpGradeVO vo, bool isADS)
        {
            // The delegate chosen in GetMainUpGradeVO raises the level by STEPS; analytics run
            // afterwards, so the coin total they send is already net of any cost.
            ShowEffect();
            vo.onUpGrade(STEPS);
            Singleton<AudioManager>.Instance.PlaySound("levelGrade");
            SendMainDataAnalysis(isADS, vo);
        }

        //金币系统升级
        private void CoinUpGrade(UpGradeVO vo, bool isADS)
        {
            ShowEffect();
            vo.onUpGrade(STEPS);
            Singleton<AudioManager>.Instance.PlaySound("levelGrade");
            SendCoinDataAnalysis(isADS, vo);
        }

        //武器系统升级
        private void WeaponUpGarde(UpGradeVO vo, bool isADS)
        {
            ShowEffect();
            // Weapon levels are addressed by the selected WeaponID and the property index (0 or 1)
            // carried in the VO.
            GameGlobalData.SetWeaponLevel(STEPS, GameGlobalData.WeaponID, vo.propertyIndex);
            Singleton<AudioManager>.Instance.PlaySound("levelGrade");
            SendWeaponDataAnalysis(isADS, vo);
        }

        //显示特效
        private void ShowEffect()
        {
            var temp = Singleton<PlayerManager>.Instance.GetLeader();
            // x and z are fixed at 0; only y follows the leader, and it uses localPosition rather
            // than world position.
            _upgradeEff.Spawn(new Vector3(0f, temp.localPosition.y, 0f), true);
        }

        /// <summary>
        /// 获取航母的升级配置
        /// </summary>
        private UpGradeVO GetMainUpGradeVO(object type)
        {
            UpGradeVO vo = new UpGradeVO();
            // The boxed argument is unboxed to int, so callers must pass an int. 0 selects fire
            // speed and 1 fire power; any other value leaves onUpGrade and cost at the VO's
            // defaults.
            vo.propertyIndex = (int)type;
            switch (vo.propertyIndex)
            {
                case 0:
                    {
                        FireSpeedStruct leaderData = GameGlobalData.GetFireSpeedData();
                        vo.onUpGrade = GameGlobalData.SetFireSpeed;
                        vo.cost = GameUtils.UnitToFloat(leaderData.Cost);
                    }
                    break;

                case 1:
                    {
                        FirePowerStruct leaderData = GameGlobalData.GetFirePowerData();
                        vo.onUpGrade = GameGlobalData.SetFirePower;
                        vo.cost = GameUtils.UnitToFloat(leaderData.Cost);
                    }
                    break;
            }
            return vo;
        }

        /// <summary>
        /// 获取金币系统的升级配置
        /// </summary>
        private UpGradeVO GetCoinUpGradeVO(object type)
        {
            UpGradeVO vo = new UpGradeVO();
            vo.propertyIndex = (int)type;
            switch (vo.propertyIndex)
            {
                case 0:
                    {
                        // Both coin cases read the same row type, indexed by their own current
                        // level: CoinCountLevel for the coin count and CoinOffLineLevel for
                        // offline income.
                        CoinLevelStruct coin = GameGlobalData.GetCoinLevelData(GameGlobalData.CoinCountLevel);
                        vo.onUpGrade = GameGlobalData.SetCoinCountLevel;
                        vo.cost = GameUtils.UnitToFloat(coin.CoinCountCost);
                    }
                    break;

                case 1:
                    CoinLevelStruct off = GameGlobalData.GetCoinLevelData(GameGlobalData.CoinOffLineLevel);
                    vo.onUpGrade = GameGlobalData.SetCoinOffLineLevel;
                    vo.cost = GameUtils.UnitToFloat(off.OffLineCost);
                    break;
            }
            return vo;
        }

        //根据选定的武器进行升级
        private UpGradeVO GetWeaponUpGradeVO(object type)
        {
            UpGradeVO vo = new UpGradeVO();
            var typeIndex = (int)type;
            //原始等级
            var origin = GameGlobalData.GetWeaponLevel(GameGlobalData.WeaponID * 2, typeIndex);
            WeaponLevelStruct[] json = Singleton<GameJson>.Instance.WeaponLevelJson;
            // Each weapon type has its own pair of cost columns in the same row. Index 0 picks the
            // first property's column (scale, distance or width depending on the weapon), and any
            // other index picks the power column. A WeaponID outside the five listed types leaves
            // cost unset.
            switch ((WeaponType)GameGlobalData.WeaponID)
            {
                case WeaponType.GreenBall:
                    vo.cost = (typeIndex == 0) ? GameUtils.UnitToFloat(json[origin].FireScaleCost_1) : GameUtils.UnitToFloat(json[origin].FirePowerCost_1);
                    break;

                case WeaponType.FireBall:
                    vo.cost = (typeIndex == 0) ? GameUtils.UnitToFloat(json[origin].FireDistanceCost_2) : GameUtils.UnitToFloat(json[origin].FirePowerCost_2);
                    break;

                case WeaponType.Laser:
                    vo.cost = typeIndex == 0 ? GameUtils.UnitToFloat(json[origin].FireWideCost_3) : GameUtils.UnitToFloat(json[origin].FirePowerCost_3);
                    break;

                case WeaponType.Rocket:
                    vo.cost = typeIndex == 0 ? GameUtils.UnitToFloat(json[origin].FireScaleCost_4) : GameUtils.UnitToFloat(json[origin].FirePowerCost_4);
                    break;

                case WeaponType.Thunder:
                    vo.cost = typeIndex == 0 ? GameUtils.UnitToFloat(json[origin].FireScaleCost_5) : GameUtils.UnitToFloat(json[origin].FirePowerCost_5);
                    break;
            }
            vo.propertyIndex = typeIndex;
            return vo;
        }

        //发送航母数据埋点
        private void SendMainDataAnalysis(bool isVedio, UpGradeVO vo)
        {
            string type = string.Empty;
            string param = string.Empty;
            string eventUnit = string.Empty;
            string idStr = string.Empty;

            // A case matches only when the cast value equals Property.FireSpeed or
            // Property.FirePower; otherwise all four strings stay empty and the events go out with
            // an empty type and id.
            var property = (Property)vo.propertyIndex;
            switch (property)
            {
                case Property.FireSpeed:
                    type = "type@射速";
                    param = "cost@{0}";
                    eventUnit = "type@射速升级";
                    idStr = "levelup_main_1";
                    break;

                case Property.FirePower:
                    type = "type@火力";
                    param = "cost@{0}";
                    eventUnit = "type@火力升级";
                    idStr = "levelup_main_2";
                    break;
            }
            // Each event starts from UmConfig's common parameter list and appends key@value pairs;
            // the cost placeholder is filled from vo.cost, so a cost of 250 gives cost@250.
            List<string> paramStrs = UmConfig.SetCommonParam();
            paramStrs.Add(type);
            paramStrs.Add(string.Format(param, vo.cost));
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("Grownup", paramStrs.ToArray());

            // A video-rewarded upgrade also logs an ADSVideoReward event naming what it paid for.
            // Below, it sends a second server report through ShowVedio with this upgrade's id
            // string and a fixed 1.
            if (isVedio)
            {
                //视频奖励
                List<string> temp = UmConfig.SetCommonParam();
                temp.Add(eventUnit);
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", temp.ToArray());
            }

            UrlController.Instance.Upgrade(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(),
                   GameGlobalData.FireSpeedLevel.ToString(), GameGlobalData.FirePowerLevel.ToString(), isVedio ? "1" : "0", property.ToString(), Singleton<PlayerManager>.Instance.GetOutputFire().ToString());

            if (isVedio)
            {
                UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(),
                    GameGlobalData.FireSpeedLevel.ToString(), GameGlobalData.FirePowerLevel.ToString(), 1.ToString(), idStr, Singleton<PlayerManager>.Instance.GetOutputFire().ToString());
            }
        }

        //发送武器数据埋点
        private void SendWeaponDataAnalysis(bool isVedio, UpGradeVO vo)
        {
            string type = string.Empty;
            string param = string.Empty;
            string eventUnit = string.Empty;
            Property property = Property.FireSpeed;
            string idStr = string.Empty;

            switch (vo.propertyIndex)
            {
                case 0:
                    type = "type@射速";
                    param = "cost@{0}";
                    eventUnit = "type@副武器射速升级";
                    property = Property.FireSpeed;
                    idStr = "weaponlevelup1";
                    break;

                case 1:
                    type = "type@火力";
                    param = "cost@{0}";
                    eventUnit = "type@副武器火力升级";
                    property = Property.FirePower;
                    idStr = "weaponlevelup2";
                    break;
            }

            List<string> paramStrs = UmConfig.SetCommonParam();
            paramStrs.Add(type);
            paramStrs.Add(string.Format(param, vo.cost));
            // Weapon events add the selected weapon's id and use their own event name,
            // GrownupWeapon.
            paramStrs.Add(string.Format("id@{0}", GameGlobalData.WeaponID)); //武器ID
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("GrownupWeapon", paramStrs.ToArray());

            if (isVedio)
            {
                //视频奖励
                List<string> temp = UmConfig.SetCommonParam();
                temp.Add(eventUnit);
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", temp.ToArray());
            }

            // Unlike the carrier report, UpgradeWeapon also receives the WeaponID; the level
            // fields still carry the carrier's FireSpeedLevel and FirePowerLevel.
            UrlController.Instance.UpgradeWeapon(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(),
                GameGlobalData.FireSpeedLevel.ToString(), GameGlobalData.FirePowerLevel.ToString(), isVedio ? "1" : "0", property.ToString(),
                Singleton<PlayerManager>.Instance.GetOutputFire().ToString(), GameGlobalData.WeaponID.ToString());

            if (isVedio)
            {
                UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(),
                    GameGlobalData.FireSpeedLevel.ToString(), GameGlobalData.FirePowerLevel.ToString(), 1.ToString(), idStr, Singleton<PlayerManager>.Instance.GetOutputFire().ToString());
            }
        }

        //发送金币数据埋点
        private void SendCoinDataAnalysis(bool isVedio, UpGradeVO vo)
        {
            string type = string.Empty;
            string param = string.Empty;
            string eventUnit = string.Empty;
            string idStr = string.Empty;
            Property property = Property.Gold;

            switch (vo.propertyIndex)
            {
                case 0:
                    type = "type@金币";
                    param = "cost@{0}";
                    eventUnit = "type@金币系统升级";
                    property = Property.Gold;
                    idStr = "goldup1";
                    break;

                case 1:
                    type = "type@离线";
                    param = "cost@{0}";
                    eventUnit = "type@离线升级";
                    property = Property.OffLine;
                    idStr = "goldup2";
                    break;
            }

            List<string> paramStrs = UmConfig.SetCommonParam();
            paramStrs.Add(type);
            paramStrs.Add(string.Format(param, vo.cost));
            // Coin upgrades go out under the same Grownup event as carrier upgrades and are told
            // apart only by the type parameter.
            Singleton<AnalyzeSdk>.Instance.OnEventByArgs("Grownup", paramStrs.ToArray());

            if (isVedio)
            {
                //视频奖励
                List<string> temp = UmConfig.SetCommonParam();
                temp.Add(eventUnit);
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", temp.ToArray());
            }

            UrlController.Instance.UpgradeGold(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(),
                  GameGlobalData.FireSpeedLevel.ToString(), GameGlobalData.FirePowerLevel.ToString(), isVedio ? "1" : "0", property.ToString(),
                   Singleton<PlayerManager>.Instance.GetOutputFire().ToString());

            if (isVedio)
            {
                UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(), GameGlobalData.CurLevel.ToString(), GameGlobalData.CurCoin.ToString(),
                    GameGlobalData.FireSpeedLevel.ToString(), GameGlobalData.FirePowerLevel.ToString(), 1.ToString(), idStr, Singleton<PlayerManager>.Instance.GetOutputFire().ToString());
            }
        }
    }
}
