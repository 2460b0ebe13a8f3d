/*
 * Decides between rounds which extra offers the player sees: a temporary max-level weapon that is
 * either free or unlocked by a video, a random free upgrade of one property, and whether those
 * offers apply on boss levels. All results are written into GameGlobalData. The only state kept
 * here is the two percentage rates from CommonJson and the id of the last offered weapon, which
 * GetMaxWeaponID leaves out so the same weapon is not offered twice in a row. SetOpenWeaopon keeps
 * the unlocked-weapon count that GetMaxWeaponID relies on.
 */
using System.Collections.Generic;
using PureMVC.Patterns;

namespace jalvoLia
{
    public class PropertyProxy : Proxy
    {
        public bool isInit;
        /// <summary>
        /// Indices into CommonJson for the max-level offer rate and the free-upgrade rate; both
        /// values are percentages compared against Random.Range(0, 100).
        /// </summary>
        private const int MAX_LEVEL_USE_RATE = 0;
        private const int FREE_UPGRADE = 1;
        private int _maxWeaponID;
        private int _tempLevel_0;
        private int _tempLevel_1;
        private int _freeUpGradeRate;
        private int _maxLevelUseRate;
        //前一个临时武器的ID
        private int _preTempWeaponID = -1;

        public PropertyProxy(string name) : base(name)
        {
            // The free-upgrade rate is read once here, while the max-level rate is reread on every
            // SetMaxWeaponState call.
            _freeUpGradeRate = (int)Singleton<GameJson>.Instance.CommonJson[FREE_UPGRADE].Value;
        }

        public void SetMaxWeaponState()
        {
            _maxLevelUseRate = (int)Singleton<GameJson>.Instance.CommonJson[MAX_LEVEL_USE_RATE].Value;

            //当前攻击副武器状态为免费状态，然后又切换回主武器，可能会出现武器最大等级失效的情况
            var state = (MaxWeaponState)GameGlobalData.MaxWeaponState;
            if (state == MaxWeaponState.Free)
            {
                state = MaxWeaponState.UnUsed;
            }

            //广告是否可用
            var isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_VIDEO_AD_ID");


            //存在临时武器已经用了广告最大等级充武器，现在把临时武器切换回原来武器
            if (state == MaxWeaponState.HasBeenAdUse)
            {
                state = MaxWeaponState.UnUsed;
                GameGlobalData.SetWeaponID(GameGlobalData.PreWeaponID);
                Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
                GameGlobalData.SetTempWeaponID(-1);
            }

            // With a rate of 30, results 0 to 29 give Free and 30 to 99 keep UnUsed.
            if (state == MaxWeaponState.UnUsed)
            {
                int result = UnityEngine.Random.Range(0, 100);
                state = result < _maxLevelUseRate ? MaxWeaponState.Free : MaxWeaponState.UnUsed;
            }
            //是否已经在使用临时免费的武器
            else
            {
                //如果可使用免费武器次数计数为0的情况，将该武器的状态设为已使用广告武器，UnUsed
                if (state == MaxWeaponState.HasBeenFree)
                {
                    GameGlobalData.SetWeaponMaxLevelFree(GameGlobalData.TempWeaponID);
                    GameGlobalData.SetWeaponID(GameGlobalData.PreWeaponID);
                    Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
                }

                //广告存在重新计算使用广告获得武器的状态，不存在直接使用
                state = ((state == MaxWeaponState.HasBeenFree || state ==MaxWeaponState.AdUse) && isLoad) ? MaxWeaponState.AdUse : MaxWeaponState.UnUsed;

                int result = UnityEngine.Random.Range(0, 100);
                state = result < _maxLevelUseRate ? MaxWeaponState.Free : state;
            }


            var temp = GameGlobalData.TempWeaponID;
            //有可能副武器全部满级，这时生成的临时武器ID为主武器的ID
            if (state != MaxWeaponState.UnUsed)
            {
                temp = GetMaxWeaponID();
                if (temp < 0)
                {
                    state = MaxWeaponState.UnUsed;
                }
                else if (!IsFreeUse(temp))
                {
                    //原本免费，现在已经试用了，需要看视频
                    if (isLoad)
                    {
                        state = MaxWeaponState.AdUse;
                    }
                    else
                    {
                        state = MaxWeaponState.UnUsed;
                        temp = -1;
                    }
                }
                else
                {
                    state = MaxWeaponState.Free;
                }
            }
            else
            {
                temp = -1;
            }

            // Only a real candidate is remembered, so GetMaxWeaponID skips it next time.
            if (temp >= 0)
            {
                _preTempWeaponID = temp;
            }
            GameGlobalData.SetTempWeaponID(temp);
            GameGlobalData.SetMaxWeaponState((int)state);
        }

        //免费升级
        public void SetFreeUpGrade()
        {
            var isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_VIDEO_AD_ID");
            // A new offer is rolled only when a video is loaded, there is no current offer and the
            // count is 0. On success, one of six indices from 0 to 5 is picked and the count is
            // set to 2. In every other case the index is cleared to -1, including while an offer
            // is active.
            if (isLoad && GameGlobalData.FreeUpGradeIndex == -1 && GameGlobalData.FreeUpGradeCount == 0)
            {
                bool result = UnityEngine.Random.Range(0, 100) < _freeUpGradeRate;
                if (result)
                {
                    GameGlobalData.FreeUpGradeIndex = UnityEngine.Random.Range(0, 6);
                    GameGlobalData.FreeUpGradeCount = 2;
                }
            }
            else
            {
                GameGlobalData.FreeUpGradeIndex = -1;
            }
        }

        public bool IsBossLevelUse()
        {
            var combineJson = Singleton<GameJson>.Instance.BarrierCombineJson[GameGlobalData.CurLevel];
            // BossID 0 marks a non-boss level, where offers are allowed.
            if (combineJson.BossID == 0)
            {
                return true;
            }
            else
            {
                // On a boss level with 3 or fewer failures, any temporary weapon is swapped back,
                // the offer state is cleared and the method returns false; from the fourth failure
                // on it returns true.
                if (GameGlobalData.FailCount <= 3)
                {
                    //排除已经使用了免费的情况，主武器换到副武器，并关掉临时副武器的满级情况
                    if (GameGlobalData.TempWeaponID >= 0 && GameGlobalData.PreWeaponID >= 0)
                    {
                        GameGlobalData.SetWeaponID(GameGlobalData.PreWeaponID);
                        Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
                    }
                    GameGlobalData.SetTempWeaponID(-1);
                    GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.UnUsed);
                    return false;
                }
                return true;
            }

        }

        //设置随机出来的能够升级的武器是哪些
        public void SetOpenWeaopon()
        {
            WeaponStruct[] jsons = Singleton<GameJson>.Instance.WeaponJson;
            int count = 0;
            for (int i = 0; i < jsons.Length; i++)
            {
                // Counts weapons whose UnLockLevel is at or below the current level; the count is
                // stored and PROPERTY_NEW_WEAPON_TIP sent only when it changes.
                if (GameGlobalData.CurLevel >= jsons[i].UnLockLevel)
                {
                    count++;
                }
            }

            if (GameGlobalData.OpenWeaponCount != count)
            {
                GameGlobalData.SetOpenWeaponCount(count);
                SendNotification("PROPERTY_NEW_WEAPON_TIP");
            }
        }

        private int GetMaxWeaponID()
        {
            WeaponStruct[] jsons = Singleton<GameJson>.Instance.WeaponJson;
            int[] levels = GameGlobalData.WeaponLevels;
            int weaponCount = GameGlobalData.OpenWeaponCount;

            List<int> list = new List<int>();
            for (int i = 0; i < weaponCount; i++)
            {
                //假如主武器是0号武器
                if (GameGlobalData.WeaponID == i)
                {
                    continue;
                }

                // Each weapon has two property levels, at indices i*2 and i*2+1, and one below its
                // LevelMax makes weapon i a candidate. For example, with 5 weapons, 3 open and
                // current weapon 0, weapons 1 and 2 count if not maxed, and weapons 3 and 4 are
                // always added.
                for (int j = 0; j < 2; j++)
                {
                    int index = i * 2 + j;
                    if (levels[index] < jsons[i].LevelMax[j])
                    {
                        list.Add(i);
                        break;
                    }
                }
            }

            for (int i = weaponCount; i < jsons.Length; i++)
            {
                list.Add(i);
            }

            // Removes one occurrence of the last offered id before the random pick; if nothing is
            // left the result is -1.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == _preTempWeaponID)
                {
                    list.Remove(_preTempWeaponID);
                    break;
                }
            }

            if (list.Count == 0)
            {
                return -1;
            }

            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        private bool IsFreeUse(int weaponID)
        {
            // Zero means the weapon's free max-level trial is still available; SetMaxWeaponState
            // calls SetWeaponMaxLevelFree for a weapon leaving HasBeenFree.
            return GameGlobalData.WeaponMaxLevelFree[weaponID] == 0;
        }

    }
}
