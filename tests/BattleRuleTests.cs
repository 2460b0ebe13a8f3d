using System.Collections.Generic;
using System.Linq;
using jalvoLia;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the play, pass and coin jobs rest on, called directly: how LevelDataHandle deals a level's hit
    /// points into rounds and sizes the boss, how the hit progress counts split venoms, and how coins are counted.
    /// They share the game's static state, so each sets what it reads first.
    /// </summary>
    [Collection("GameGlobalData")]
    public class BattleRuleTests
    {
        // A level of 1000 hit points and 100 coins, all venom 1 (one hit point a hit) unless others are named, with
        // a gun of this speed and power.
        private static LevelDataHandle Handle(int speed, string power, int bossId, params int[] venomIds)
        {
            // When venom ids are named, each gets a weight of 1, so they are drawn equally;
            // otherwise the single venom 1 takes the whole weight of 100.
            var combine = new BarrierCombineStruct
            {
                TotalHp = "1000",
                CoinNum = 100,
                VenomIDs = venomIds.Length > 0 ? venomIds : new[] { 1 },
                VenomWeights = venomIds.Length > 0 ? venomIds.Select(id => 1).ToArray() : new[] { 100 },
                BossID = bossId,
            };
            var handle = new LevelDataHandle(new[] { new FireSpeedStruct { Count = speed } },
                new[] { new FirePowerStruct { Power = power } }, combine);
            handle.Init(0, 0);
            handle.SetRounds();
            return handle;
        }

        private static float[] Floats(IEnumerable<string> units)
        {
            return units.Select(GameUtils.UnitToFloat).ToArray();
        }

        [Fact]
        public void LevelDataHandleDealsTheHpIntoThreeRoundsAndSizesTheBossByLevelAndGun()
        {
            // The gun's 2.7 s output: speed x power up to 50 shots, half rate above, capped at 100.
            Assert.Equal(27f, Handle(10, "1", 0).RedAve, 3);
            // Speed 80 counts as 50 + 30 / 2 = 65 shots, so the output is 65 x 2 x 2.7 = 351.
            Assert.Equal(351f, Handle(80, "2", 0).RedAve, 3);
            // Speed 150 is first capped to 100, which counts as 50 + 50 / 2 = 75 shots, so the
            // output is 75 x 2 x 2.7 = 405.
            Assert.Equal(405f, Handle(150, "2", 0).RedAve, 3);

            // Rounds of 20%, 30% and 50% of the hit points; the third opens with five rising venoms.
            LevelDataHandle handle = Handle(10, "1", 0);
            int[] rounds = handle.GetRounds();
            float[] hps = Floats(handle.GetHps());
            float[] hits = Floats(handle.GetHitCount());
            Assert.Equal(3, rounds.Length);
            // 20% of the 1000 hit points is 200.
            Assert.Equal(200f, hps.Take(rounds[0]).Sum());
            Assert.Equal(300f, hps.Skip(rounds[0]).Take(rounds[1]).Sum());
            Assert.Equal(500f, hps.Skip(rounds[0] + rounds[1]).Sum());
            // Every venom of the first round takes from 1 to 51 hits.
            Assert.All(hits.Take(rounds[0]), h => Assert.InRange(h, 1f, 51f));
            Assert.Equal(new[] { 2f, 3f, 4f, 5f, 6f }, hits.Skip(rounds[0] + rounds[1]).Take(5));

            // The boss comes last, in the last round: 0.27 x the gun's output x (9 + level / 2), at most 36.
            LevelDataHandle bossHandle = Handle(10, "1", 5);
            int lastRound = bossHandle.GetRounds()[2];
            BarrierCombineStruct level5 = bossHandle.RefreshBarrierCombineJson(4);
            Assert.Equal(5, level5.BallID.Last());
            Assert.Equal("32", level5.HitCont.Last());
            Assert.Equal(4, level5.Coin.Last());
            // The boss adds one venom to the last round.
            Assert.Equal(lastRound + 1, level5.Rounds[2]);
            // The round sizes always add up to the number of venoms.
            Assert.Equal(level5.BallID.Length, level5.Rounds.Sum());
            Assert.Equal("98", Handle(10, "1", 5).RefreshBarrierCombineJson(99).HitCont.Last());

            // The fifth venom of a kind (ids 5, 10, ... 30) takes five hit points a hit, not none.
            LevelDataHandle fifths = Handle(10, "1", 0, 2, 10);
            Assert.Equal(1000f, Floats(fifths.GetHps()).Sum());
            // The venoms of id 10 get hit points too, so none is left at zero.
            Assert.All(Floats(fifths.GetHps()), hp => Assert.True(hp > 0));
        }

        [Fact]
        public void TheVenomsWithItemsAreShuffledIntoEveryOrder()
        {
            var orders = new HashSet<string>();
            for (int i = 0; i < 100; i++)
            {
                orders.Add(string.Join(",", LevelCoomon.GetDisorderList(new List<int> { 1, 2, 3 })));
            }
            // Three items have 3! = 6 orders. If each order is equally likely, 100 shuffles miss
            // one with a chance of about 6 x (5/6)^100, or roughly 1e-7.
            Assert.Equal(6, orders.Count);
        }

        [Fact]
        public void HitProgressCountsEveryPieceAVenomSplitsInto()
        {
            // Both counts are set first because the tests share static state. With nothing needed,
            // the progress is 0.
            GameGlobalData.NeedHitCount = 0;
            GameGlobalData.HitCount = 0;
            Assert.Equal(0f, GameGlobalData.GetCurHitCountPro());

            // A venom that splits once more each hit down to size 1: size 3 leaves 4 pieces to destroy.
            GameGlobalData.SetNeedHitCount(1);
            GameGlobalData.SetNeedHitCount(3);
            // A venom of size 1 needs 1 piece and one of size 3 needs 4, so 1 + 4 = 5.
            Assert.Equal(5, GameGlobalData.NeedHitCount);
            GameGlobalData.HitCount = 2;
            // 2 of 5 pieces gives 0.4.
            Assert.Equal(0.4f, GameGlobalData.GetCurHitCountPro(), 5);
            GameGlobalData.HitCount = 7;
            // 7 hits of 5 needed still gives 1, not 1.4.
            Assert.Equal(1f, GameGlobalData.GetCurHitCountPro());
            // Reset so that later tests in the collection start from zero.
            GameGlobalData.NeedHitCount = 0;
            GameGlobalData.HitCount = 0;
        }

        [Fact]
        public void CoinsAreCountedPerVenomByTheRewardSharesAndKeptWhenCollected()
        {
            var json = Singleton<GameJson>.Instance;
            json.Init();
            GameGlobalData.CurLevel = 0;
            GameGlobalData.FirePowerLevel = 0;
            GameGlobalData.CoinCountLevel = 3;
            GameGlobalData.SetFailCount(0);
            CoinDataHandle coins = Singleton<CoinDataHandle>.Instance;

            // Level 1, power 1, no fails: four equal shares, so a destroyed venom gives 0 to 3 coins of the value
            // the coin level sets.
            coins.Init();
            Assert.Equal(json.CoinLevelJson[3].CoinCount, coins.GetCoinLevelValue());
            var drawn = new HashSet<int>();
            for (int i = 0; i < 400; i++)
            {
                drawn.Add(coins.GetCoinIndex());
            }
            // Each of the four shares is drawn a quarter of the time. Missing any value in 400
            // draws has a chance of about 4 x (3/4)^400, which is negligible.
            Assert.Equal(new[] { 0, 1, 2, 3 }, drawn.OrderBy(i => i));

            // Many fails shrink the last share to nothing: never 3 coins.
            GameGlobalData.SetFailCount(1000);
            coins.Init();
            for (int i = 0; i < 400; i++)
            {
                Assert.InRange(coins.GetCoinIndex(), 0, 2);
            }
            // Reset so that later tests are not run with many fails.
            GameGlobalData.SetFailCount(0);
            GameGlobalData.CoinCountLevel = 0;

            // The coins won add up during the level; collected, they join the kept coins.
            GameGlobalData.CurGetCoin = 0;
            GameGlobalData.AddCurGetCoin(2);
            GameGlobalData.AddCurGetCoin(3);
            Assert.Equal(5, GameGlobalData.CurGetCoin);
            GameGlobalData.SetCurCoin(10);
            // 10 kept coins plus the 5 won makes 15.
            GameGlobalData.AddCurCoin(GameGlobalData.CurGetCoin);
            Assert.Equal(15f, GameGlobalData.CurCoin);
            // The kept coins are also written to PlayerPrefs under "CurCoin".
            Assert.Equal(15f, PlayerPrefs.GetFloat("CurCoin"));
            GameGlobalData.CurGetCoin = 0;
        }
    }
}
