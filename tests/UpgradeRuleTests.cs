using jalvoLia;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the upgrade, weapon and offline jobs rest on, called directly. They share the game's static state
    /// (GameGlobalData, the singletons, the facade), so each sets what it reads first.
    /// </summary>
    [Collection("GameGlobalData")]
    public class UpgradeRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the flag is static to keep the leader
        /// spawn to one per run.
        /// </summary>
        private static bool _leaderSpawned;

        public UpgradeRuleTests()
        {
            Singleton<GameJson>.Instance.Init();
            // Changing weapons re-arms the ship, so the ship must be there.
            if (!_leaderSpawned)
            {
                Singleton<PlayerManager>.Instance.LeaderSpawn();
                _leaderSpawned = true;
            }
        }

        [Fact]
        public void UpgradesMoveToTheNextCostAndStopAtTheEndOfTheirTable()
        {
            var json = Singleton<GameJson>.Instance;
            GameGlobalData.FireSpeedLevel = 0;
            Assert.Equal("15", GameGlobalData.GetFireSpeedData().Cost);
            GameGlobalData.SetFireSpeed(1);
            Assert.Equal(1, GameGlobalData.FireSpeedLevel);
            Assert.Equal("19", GameGlobalData.GetFireSpeedData().Cost);

            // From the last row of a table, one more level must leave the level where it is.
            GameGlobalData.FireSpeedLevel = json.FireSpeedJson.Length - 1;
            GameGlobalData.SetFireSpeed(1);
            Assert.Equal(json.FireSpeedJson.Length - 1, GameGlobalData.FireSpeedLevel);
            GameGlobalData.FirePowerLevel = json.FirePowerJson.Length - 1;
            GameGlobalData.SetFirePower(1);
            Assert.Equal(json.FirePowerJson.Length - 1, GameGlobalData.FirePowerLevel);
            GameGlobalData.CoinOffLineLevel = json.CoinLevelJson.Length - 1;
            GameGlobalData.SetCoinOffLineLevel(1);
            Assert.Equal(json.CoinLevelJson.Length - 1, GameGlobalData.CoinOffLineLevel);

            // A weapon property stops at its LevelMax, where the panel shows "Max"; the level table reaches it.
            GameGlobalData.WeaponLevels[2 * 2 + 1] = 0;
            // Adding 100 levels to weapon 2, property 1 must stop at that property's LevelMax. The
            // weapon's properties start at index 2 * 2.
            GameGlobalData.SetWeaponLevel(100, 2, 1);
            Assert.Equal(json.WeaponJson[2].LevelMax[1], GameGlobalData.GetWeaponLevel(2 * 2, 1));
            // Only property 1 was raised; property 0 is left alone.
            Assert.Equal(0, GameGlobalData.GetWeaponLevel(2 * 2, 0));
            GameGlobalData.WeaponLevels[2 * 2 + 1] = 0;
        }

        [Fact]
        public void AnUpgradeButtonIsOffWhileTheCoinsAreShortOfItsCost()
        {
            GameGlobalData.CurLevel = 0;
            GameGlobalData.FreeUpGradeIndex = -1;
            GameGlobalData.FireSpeedLevel = 0;
            GameGlobalData.CoinCountLevel = 0;
            // Removing the mediator first lets the new view register its own under "PROPERTY".
            ApplicationFacade.Instance.RemoveMediator("PROPERTY");
            var view = new PropertyView();
            view.OnLoad();
            view.OnInit();

            // Fire rate costs 15 and coin value 60.
            GameGlobalData.SetCurCoin(14);
            ApplicationFacade.Instance.SendNotification("PROPERTY_INIT");
            // 14 coins is one short of the fire rate cost of 15.
            Assert.False(view.btnMainUpGrades[0].enabled);
            Assert.False(view.btnCoinUpGrades[0].enabled);
            GameGlobalData.SetCurCoin(15);
            ApplicationFacade.Instance.SendNotification("PROPERTY_REFRESH_VIEW");
            Assert.True(view.btnMainUpGrades[0].enabled);
            Assert.False(view.btnCoinUpGrades[0].enabled);

            // A free upgrade through a video needs no coins.
            GameGlobalData.FreeUpGradeIndex = 4;
            ApplicationFacade.Instance.SendNotification("PROPERTY_REFRESH_VIEW");
            Assert.True(view.btnCoinUpGrades[0].enabled);
            Assert.Equal("Free", view.txtCoinUpGradeCosts[0].text);
            GameGlobalData.FreeUpGradeIndex = -1;
            // Removing it again stops later notifications from reaching this view.
            ApplicationFacade.Instance.RemoveMediator("PROPERTY");
        }

        [Fact]
        public void OfflineGoldGrowsEveryTenSecondsUpToOffLineTime()
        {
            long now = GameGlobalData.GetTimestamp() / 1000;
            PlayerPrefs.SetString(GameGlobalData.KEY_OFFLINE_TIME_RECORD, (now - 205).ToString());
            GameGlobalData.InitPlayerPrefs();
            // 205 seconds away makes 20 whole ten-second ticks; the 5 leftover seconds count for
            // nothing.
            Assert.Equal(20, GameGlobalData.MaxGetOutOfflineGold(0, 1f));
            // With 5 and 1.5 the expected value is 5 + 20 × 1.5 = 35.
            Assert.Equal(5 + 30, GameGlobalData.MaxGetOutOfflineGold(5, 1.5f));

            // A day away counts as OffLineTime (an hour): 360 ticks.
            PlayerPrefs.SetString(GameGlobalData.KEY_OFFLINE_TIME_RECORD, (now - 86400).ToString());
            GameGlobalData.InitPlayerPrefs();
            Assert.Equal(GameGlobalData.OffLineTime / 10, GameGlobalData.MaxGetOutOfflineGold(0, 1f));
            // Passing false leaves the recorded time as it was, so the count stays at its cap.
            GameGlobalData.UpdateOfflineTimeRecord(false);
            Assert.Equal(GameGlobalData.OffLineTime / 10, GameGlobalData.MaxGetOutOfflineGold(0, 1f));

            // Collecting starts the count again.
            GameGlobalData.UpdateOfflineTimeRecord(true);
            Assert.Equal(0, GameGlobalData.MaxGetOutOfflineGold(0, 1f));
        }

        [Fact]
        public void WeaponsOpenAtTheirUnlockLevelAndTheFirstIsGivenAtLevelFive()
        {
            var proxy = (PropertyProxy)ApplicationFacade.Instance.RetrieveProxy("PROPERTY");
            // Level index 4 opens no weapon, 5 opens the first and 8 opens the second.
            GameGlobalData.SetOpenWeaponCount(0);
            GameGlobalData.CurLevel = 4;
            proxy.SetOpenWeaopon();
            Assert.Equal(0, GameGlobalData.OpenWeaponCount);
            GameGlobalData.CurLevel = 5;
            proxy.SetOpenWeaopon();
            Assert.Equal(1, GameGlobalData.OpenWeaponCount);
            GameGlobalData.CurLevel = 8;
            proxy.SetOpenWeaopon();
            Assert.Equal(2, GameGlobalData.OpenWeaponCount);

            // Showing the panel at level index 5 without a weapon hands the first one to the ship.
            GameGlobalData.CurLevel = 5;
            GameGlobalData.SetWeaponID(-1, true);
            GameGlobalData.SetOpenWeaponCount(0);
            ApplicationFacade.Instance.SendNotification("PORPERTY_SHOW");
            Assert.Equal(0, GameGlobalData.WeaponID);
            Assert.Equal(0, GameGlobalData.PreWeaponID);
            Assert.Equal(1, GameGlobalData.OpenWeaponCount);
            Assert.Equal(0, PlayerPrefs.GetInt(GameGlobalData.KEY_WEAPON_ID));
        }

        [Fact]
        public void TheMaxWeaponTrialIsUsedUpAndTheOwnWeaponComesBack()
        {
            var proxy = (PropertyProxy)ApplicationFacade.Instance.RetrieveProxy("PROPERTY");
            GameGlobalData.SetOpenWeaponCount(1);
            GameGlobalData.PreWeaponID = 0;
            // 0 means weapon 3's free trial has not been used.
            GameGlobalData.WeaponMaxLevelFree[3] = 0;

            // A boss level within three fails takes the trial away.
            GameGlobalData.CurLevel = 4;
            GameGlobalData.SetFailCount(0);
            GameGlobalData.SetTempWeaponID(3);
            GameGlobalData.SetWeaponID(3);
            GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.Free);
            // Level index 4 with no fails takes the trial away: the weapon goes back to
            // PreWeaponID 0 and the trial state is cleared.
            Assert.False(proxy.IsBossLevelUse());
            Assert.Equal(0, GameGlobalData.WeaponID);
            Assert.Equal(-1, GameGlobalData.TempWeaponID);
            Assert.Equal((int)MaxWeaponState.None, GameGlobalData.MaxWeaponState);
            // Four fails is past the limit of three, so the trial is kept.
            GameGlobalData.SetFailCount(4);
            Assert.True(proxy.IsBossLevelUse());
            GameGlobalData.SetFailCount(0);
            // Level index 5 does not end the trial.
            GameGlobalData.CurLevel = 5;
            Assert.True(proxy.IsBossLevelUse());

            // The free trial was played: it is used up, the own weapon is back and a new offer may be drawn.
            GameGlobalData.SetTempWeaponID(3);
            GameGlobalData.SetWeaponID(3);
            GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.HasBeenFree);
            proxy.SetMaxWeaponState();
            Assert.Equal(1, GameGlobalData.WeaponMaxLevelFree[3]);
            Assert.Equal(0, GameGlobalData.WeaponID);
            var state = (MaxWeaponState)GameGlobalData.MaxWeaponState;
            // The new offer is random, so either outcome can be valid.
            if (state == MaxWeaponState.UnUsed)
            {
                Assert.Equal(-1, GameGlobalData.TempWeaponID);
            }
            else
            {
                // Never the ship's own weapon; free unless its free trial was used.
                int temp = GameGlobalData.TempWeaponID;
                Assert.NotEqual(0, temp);
                Assert.Equal(GameGlobalData.WeaponMaxLevelFree[temp] == 0 ? MaxWeaponState.Free : MaxWeaponState.AdUse, state);
            }

            // A trial bought with a video ends the same way.
            GameGlobalData.SetTempWeaponID(2);
            GameGlobalData.SetWeaponID(2);
            GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.HasBeenAdUse);
            proxy.SetMaxWeaponState();
            Assert.Equal(0, GameGlobalData.WeaponID);
            Assert.NotEqual((int)MaxWeaponState.HasBeenAdUse, GameGlobalData.MaxWeaponState);

            // Every other weapon open and fully upgraded: there is nothing to try, whatever the draw.
            GameGlobalData.SetOpenWeaponCount(5);
            // Starting at 2 skips weapon 0, which is PreWeaponID and the ship's own weapon. Index
            // i is weapon i / 2, property i % 2; for example, i = 5 is weapon 2, property 1.
            for (int i = 2; i < GameGlobalData.WeaponLevels.Length; i++)
            {
                GameGlobalData.WeaponLevels[i] = Singleton<GameJson>.Instance.WeaponJson[i / 2].LevelMax[i % 2];
            }
            // The offer is drawn at random, so repeating it 50 times checks that no draw can slip
            // through.
            for (int draw = 0; draw < 50; draw++)
            {
                GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.None);
                proxy.SetMaxWeaponState();
                Assert.Equal(-1, GameGlobalData.TempWeaponID);
                Assert.Equal((int)MaxWeaponState.UnUsed, GameGlobalData.MaxWeaponState);
            }
            // WeaponLevels is shared static state. Clearing it puts every weapon back at level 0
            // for the tests that follow.
            System.Array.Clear(GameGlobalData.WeaponLevels);
        }
    }
}
