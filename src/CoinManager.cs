/*
 * Turns coin amounts and item types into pooled scene objects obtained from GameItemManager. The
 * SpawnFloatCoin overloads split an amount into several FloatCoin objects. The coins fan out from
 * a point and fly to GameGlobalData.CoinRecoverPos, and each one adds its share to the collected
 * total when it is cleaned. While the coin-bullet flag is set, the amount is tripled first. Sqawn
 * maps an item type to a pool key and prefab path, then initialises the spawned item, and
 * PlayAnimByCircle spawns coins that carry no value in a ring and fires a callback after a fixed
 * delay.
 */
using UnityEngine;

namespace jalvoLia
{
    public class CoinManager : Singleton<CoinManager>
    {
        /// <summary>
        /// 道具类型
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Values run from 0 in order, so ITEM_INDEX is 7, WeakenVenom 8 through ExpandVenom
            /// 14, COUNT 15 and NONE 16. ReduceTimer shares 8 with WeakenVenom and Shield shares 15
            /// with COUNT, so comparisons cannot tell an alias from its twin. ChanceOperate relies
            /// on FloatCoin through Wingman being the consecutive values 1 to 5.
            /// </summary>
            Coin = 0, FloatCoin, SBullet, Ice, Shot, Wingman, Protect, ITEM_INDEX,
            WeakenVenom, FastFireRate, EnhanceBulletDamage,
            CoinBullet, SlowPlayer, EnhanceVenom, ExpandVenom,
            COUNT, NONE,
            ReduceTimer = WeakenVenom, Shield = COUNT
        }

        /// <summary>
        /// Every coin method here uses the same pool key and resource path,
        /// "GameObject/Item/FloatCoin".
        /// </summary>
        private GameItemManager _gameItemMgr;
        /// <summary>
        /// Read only by ChanceOperate, for the current level progress.
        /// </summary>
        private BallManger _ballMgr;

        private CoinManager()
        {
            _gameItemMgr = Singleton<GameItemManager>.Instance;
            _ballMgr = Singleton<BallManger>.Instance;
        }

        /// <summary>
        /// 生成浮动金币
        /// </summary>
        /// <param name="coinVO"></param>
        /// <param name="pos"></param>
        public void SpawnFloatCoin(CoinVO[] coinVO, Vector2 pos)
        {
            // An empty array sums to 0, so the int overload returns without spawning anything.
            int count = 0;
            for (int i = 0; i < coinVO.Length; i++)
            {
                count += coinVO[i].Count;
            }

            SpawnFloatCoin(count, pos);
        }
        /// <summary>
        /// 生成浮动金币
        /// </summary>
        /// <param name="count"></param>
        /// <param name="pos"></param>
        public void SpawnFloatCoin(int count, Vector2 pos)
        {
            FloatCoin floatCoin;
            float angle = Random.Range(0, 360);

            // Tripling happens before the zero check, so 0 still spawns nothing, and
            // SpawnCoinBulletCoin never triples.
            if (GameGlobalData.IsPlayerCoinBullet) count *= 3;

            if (count == 0) return;

            //生成浮动金币
            int countPerCoin = count / 3;
            // Integer division makes countPerCoin 0 for counts 1 and 2, so a single coin carries
            // the whole amount at the random angle.
            if (countPerCoin == 0)
            {
                floatCoin = _gameItemMgr.Spawn<FloatCoin>("GameObject/Item/FloatCoin", "GameObject/Item/FloatCoin");
                floatCoin.SetInit(count);
                floatCoin.Moving(pos, angle, 0.35f);
                return;
            }
            // The third coin takes the remainder so the shares add back to count: 10 gives 3, 3
            // and 4.
            int lastCount = count - countPerCoin * 2;
            int[] coinList = { countPerCoin, countPerCoin, lastCount };
            for (int i = 0; i < 3; i++)
            {
                floatCoin = _gameItemMgr.Spawn<FloatCoin>("GameObject/Item/FloatCoin", "GameObject/Item/FloatCoin");
                floatCoin.SetInit(coinList[i]);
                // The coins leave at angle, angle+90 and angle+180, each pre-moving 2 units over
                // 0.7 s (FloatCoin defaults) before a 0.35 s flight to the recover point.
                floatCoin.Moving(pos, angle + 90 * i, 0.35f);
            }
        }
        /// <summary>
        /// A coinPieces of 0 throws DivideByZeroException at the division whenever count is
        /// non-zero.
        /// </summary>
        public void SpawnFloatCoin(int count, int coinPieces, Vector2 pos)
        {
            FloatCoin floatCoin;
            float angle = Random.Range(0, 360);

            if (GameGlobalData.IsPlayerCoinBullet) count *= 3;

            if (count == 0) return;

            int countPerCoin = count / coinPieces;

            for (int i = 0; i < coinPieces; i++)
            {
                floatCoin = _gameItemMgr.Spawn<FloatCoin>("GameObject/Item/FloatCoin", "GameObject/Item/FloatCoin");
                // The first coin also carries count % coinPieces so the pieces sum to count: count
                // 10 with 4 pieces gives 4, 2, 2, 2.
                floatCoin.SetInit(countPerCoin + (i == 0 ? count % coinPieces : 0));
                // Directions step by 90 degrees, so from a fifth piece on they repeat earlier
                // ones.
                floatCoin.Moving(pos, angle + 90 * i, 0.35f);
            }
        }

        /// <summary>
        /// Spawns one coin carrying the whole money value, with no tripling, along a two-point
        /// curved path that ends at the recover position.
        /// </summary>
        public void SpawnCoinBulletCoin(int money, Vector2 pos)
        {
            FloatCoin floatCoin;
            if (money == 0) return;
            floatCoin = _gameItemMgr.Spawn<FloatCoin>("GameObject/Item/FloatCoin", "GameObject/Item/FloatCoin");
            floatCoin.SetInit(money);
            Vector3 points = Vector3.zero;
            // The waypoint x lies a quarter of the way from the recover x toward the spawn x: with
            // a recover x of 0 and pos.x of 8 it is 2. Its y sits 2 units below the recover point,
            // and the waypoint is then jittered by up to 0.5 units.
            points.x = (pos.x - GameGlobalData.CoinRecoverPos.x) / 4 + GameGlobalData.CoinRecoverPos.x;
            points.y = GameGlobalData.CoinRecoverPos.y - 2;
            Vector3[] path = new Vector3[]
            {
                points+(Vector3)Random.insideUnitCircle*0.5f,
                GameGlobalData.CoinRecoverPos
            };
            floatCoin.Moving(pos, 0.5f, path);
        }

        /// <summary>
        /// The five PropsItem types share the "SBULLETITEM" pool and receive their type through
        /// DropOut, while each other type has its own pool. Coin, FloatCoin, ITEM_INDEX, COUNT and
        /// NONE match no case, so they spawn nothing.
        /// </summary>
        public void Sqawn(Vector2 pos, CoinManager.Type type)
        {
            switch (type)
            {
                case CoinManager.Type.SBullet:
                case CoinManager.Type.Ice:
                case CoinManager.Type.Shot:
                case CoinManager.Type.Wingman:
                case CoinManager.Type.Protect:
                    PropsItem propsItem = _gameItemMgr.Spawn<PropsItem>("SBULLETITEM", "SBULLETITEM");
                    propsItem.DropOut(pos, type);
                    break;
                case Type.WeakenVenom:
                    ItemWeakenVenom itemWeakenVenom = _gameItemMgr.Spawn<ItemWeakenVenom>("GameObject/Item/ItemWeakenVenom", "GameObject/Item/ItemWeakenVenom");
                    itemWeakenVenom.Init(pos, type);
                    break;
                case Type.FastFireRate:
                    ItemFastFireRate itemFastFireRate = _gameItemMgr.Spawn<ItemFastFireRate>("GameObject/Item/ItemFastFireRate", "GameObject/Item/ItemFastFireRate");
                    itemFastFireRate.Init(pos, type);
                    break;
                case Type.EnhanceBulletDamage:
                    ItemEnhanceBulletDamage itemEnhanceBulletDamage = _gameItemMgr.Spawn<ItemEnhanceBulletDamage>("GameObject/Item/ItemEnhancedBulletDamage", "GameObject/Item/ItemEnhancedBulletDamage");
                    itemEnhanceBulletDamage.Init(pos, type);
                    break;
                case Type.CoinBullet:
                    ItemCoinBullet itemCoinBullet = _gameItemMgr.Spawn<ItemCoinBullet>("GameObject/Item/ItemCoinBullet", "GameObject/Item/ItemCoinBullet");
                    itemCoinBullet.Init(pos, type);
                    break;
                case Type.SlowPlayer:
                    ItemSlowPlayer itemSlowPlayer = _gameItemMgr.Spawn<ItemSlowPlayer>("GameObject/Item/ItemSlowPlayer", "GameObject/Item/ItemSlowPlayer");
                    itemSlowPlayer.Init(pos, type);
                    break;
                case Type.EnhanceVenom:
                    ItemEnhanceVenom itemEnhanceVenom = _gameItemMgr.Spawn<ItemEnhanceVenom>("GameObject/Item/ItemEnhanceVenom", "GameObject/Item/ItemEnhanceVenom");
                    itemEnhanceVenom.Init(pos, type);
                    break;
                case Type.ExpandVenom:
                    ItemExpandVenom itemExpandVenom = _gameItemMgr.Spawn<ItemExpandVenom>("GameObject/Item/ItemExpandVenom", "GameObject/Item/ItemExpandVenom");
                    itemExpandVenom.Init(pos, type);
                    break;
            }
        }

        /// <summary>
        /// Rolls only while HasDropWeapon is false and progress lies strictly between 0.25 and 0.8,
        /// and a success sets the flag so no further rolls happen until it is reset. Example:
        /// FailCount 2 with a WeaponDropRatePerFail of 10 gives 30, so rolls of 1 to 30 out of 1 to
        /// 99 succeed.
        /// </summary>
        private Type ChanceOperate()
        {
            if (!GameGlobalData.HasDropWeapon)
            {
                float progress = _ballMgr.GetCurProgress();
                if (progress > 0.25f && progress < 0.8f)
                {
                    // The integer overload of Random.Range excludes its maximum, so the roll is 1
                    // to 99.
                    int randomObj = Random.Range(1, 100);
                    int baseObj = (GameGlobalData.FailCount + 1) * GameGlobalData.WeaponDropRatePerFail;
                    if (randomObj <= baseObj)
                    {
                        GameGlobalData.HasDropWeapon = true;
                        // The +1 makes Wingman reachable, because the maximum is exclusive, so the
                        // result is one of FloatCoin, SBullet, Ice, Shot or Wingman.
                        return (Type)UnityEngine.Random.Range((int)CoinManager.Type.FloatCoin, (int)CoinManager.Type.Wingman + 1);
                    }
                }
            }
            // Any failed condition or roll falls through to Coin.
            return CoinManager.Type.Coin;
        }


        /// <summary>
        /// Coins are spaced 360/count degrees apart and use the parameterless SetInit, so they
        /// credit nothing when cleaned. A count of 0 gives an infinite angle, but the loop then
        /// never runs.
        /// </summary>
        public void PlayAnimByCircle(int count, Vector2 startPos, Vector2 endPos, float moveDuration, System.Action onComplete)
        {
            float angle = (360f / count);
            FloatCoin floatCoin;
            for (int i = 0; i < count; i++)
            {
                floatCoin = _gameItemMgr.Spawn<FloatCoin>("GameObject/Item/FloatCoin", "GameObject/Item/FloatCoin");
                floatCoin.SetInit();
                float preMoveCircleRadius = Random.Range(0.5f, 0.75f);
                float speed = Random.Range(2.5f, 3.3f);
                // By FloatCoin.Moving's parameter order, the 0.5–0.75 value becomes the flight
                // duration, endPos the target, the 2.5–3.3 value the pre-move radius and
                // moveDuration the pre-move duration.
                floatCoin.Moving(startPos, angle * i, preMoveCircleRadius, endPos, speed, moveDuration);
            }
            // onComplete is scheduled 1 s after the call, independent of moveDuration or when the
            // coins arrive.
            Timer.Register(1f, onComplete);
        }
    }
}
