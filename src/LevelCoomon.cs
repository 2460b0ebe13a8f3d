/*
 * Standard level controller. SetLevelData picks one barrier combination for the level, adjusts it
 * through LevelDataHandle, and builds the ordered list of spawn entries and the round sizes.
 * SetTimer then starts a per-frame timer that drives UpdateSpawn. Every _timeMax seconds, while
 * the on-screen value stays within the level bound, UpdateSpawn hands the next round to Invading.
 * Invading spawns fewer than three barriers at once and spreads larger rounds over one-second
 * batches. Once all rounds are used on a multi-round level, a tips notification is sent once.
 * Divide and CreateOneBall build entries from the venom table for splits and extra spawns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

namespace jalvoLia
{
	public class LevelCoomon : LevelBase
	{
		/// <summary>
		/// Seconds between rounds.
		/// </summary>
		private float _timeMax = 1.5f;
		private float _curTime;
		private float _curWaveTime;
		private int _listLength;
		/// <summary>
		/// Rounds are held back while GameGlobalData.ShowValue is above this bound.
		/// </summary>
		private int _showBound;
		/// <summary>
		/// Number of barriers in each round, consumed in order through _roundsIndex.
		/// </summary>
		private int[] _rounds;
		private int _roundsIndex;
		private int lvType;
		private const int LvNomal = 0;
		private const int LvBoss = 1;

		private bool showTips;

		private int _startIndex;
		private int _endIndex;
		private int _curCount;

		/// <summary>
		/// Start and end pairs queued by Invading and read two at a time by the delayed batch
		/// callbacks.
		/// </summary>
		List<int> _spawnBatchBounds = new List<int> ();
		LevelDataHandle handle;

		public LevelCoomon()
		{
			
		}

		/// <summary>
		/// Leaves _dataList null and skips all setup when the chosen combination id is past the
		/// table.
		/// </summary>
		public override void SetLevelData(int curLevel, LevelStruct level)
		{
			base.SetLevelData (curLevel, level);

			BarrierCombineStruct[] combine = Singleton<GameJson>.Instance.BarrierCombineJson;
			// One combination id is picked at random from the level's list.
			int combineIdIndex = UnityEngine.Random.Range(0, level.CombineIDs.Length);
			int index = level.CombineIDs [combineIdIndex];
			lvType = level.IsBoss;
			// Combination ids start at 1, so id n reads entry n-1.
			if (combine.Length >= index)
			{
				BarrierCombineStruct t = combine [index - 1];

				FireSpeedStruct[] speeds = Singleton<GameJson>.Instance.FireSpeedJson;
				FirePowerStruct[] powers = Singleton<GameJson>.Instance.FirePowerJson;
				handle = new LevelDataHandle (speeds, powers, t);
				handle.Init (GameGlobalData.FireSpeedLevel, GameGlobalData.FirePowerLevel);
				handle.SetRounds ();
				t = handle.RefreshBarrierCombineJson (curLevel);
				GameGlobalData.BallRedValue = handle.RedAve;

				// Barriers are spawned in the order of this list.
				_dataList = CreateBattleData (t, level);
				_listLength = _dataList.Count;
				_levelProgress = 0;
				_roundsIndex = 0;
				// Starting at the full interval makes the first round eligible on the first tick.
				_curTime = _timeMax;

				showTips = false;

				// The coin weights are recomputed for each level from the current global power,
				// level and failure data.
				CoinDataHandle.Instance.Init ();
			}
			else
			{
				Debug.LogError ("combineJson is null:" + index);
				_dataList = null;
			}
		}

		public override void SetTimer()
		{
			// Repeats every frame and passes each tick's delta time into UpdateSpawn.
			_timer = Timer.Register (Time.deltaTime, null, UpdateSpawn, true);
		}

		public override float GetCurProgress()
		{
			// Counts entries already scheduled, including batches still waiting on their delay.
			return _levelProgress * 1.0f / _listLength;
		}

		public override void Divide(Vector3 pos, BallVO ballVO)
		{
			// The child takes the parent's DivideID as its own ballID; Type is not reloaded, so
			// the child is drawn from the parent's pool.
			int divideID = ballVO.DivideID;
			BallVO temp = ballVO;
			temp.BallID = divideID;
			// Each split moves the depth by 2 so that the newer children sit at a separate z.
			GameGlobalData.CurBallOffsetZ += 2;
			temp.InitPos = new Vector3 (pos.x, pos.y, GameGlobalData.CurBallOffsetZ);
			// Venom ids start at 1.
			VenomStruct t = Singleton<GameJson>.Instance.VenomJson [divideID - 1];
			temp.Scale = (float)t.Scale;
			temp.DivideID = t.DivideID;
			temp.ShowValue = t.ShowValue;
			temp.RatateSpeed = (float)t.RotateSpeed;
			temp.BombScale = (float)t.BombScale;
			temp.Shake = (float)t.Shake;
			temp.DivideCount = t.DivideCount;
			temp.MoveSpeed = (float)t.MoveSpeed;
			temp.HitEffect = (float)t.HitEffect;

			// Health is halved, and an odd half goes to the second child. Parent 5 gives 2.5 and
			// 3.0. Parent 4 gives 2 and 2. Parent 1 gives 1 and 1, because anything under 1 is
			// raised to 1.
			float newCount = ballVO.HitCount / 2f;
			float wholeCount = Mathf.Floor(newCount);
			float addX = newCount - wholeCount;
			if (newCount < 1)
			{
				newCount = 1;
				addX = 0;
			}
			int divideValue = temp.DivideValue;
			for (int i = 0; i < 2; i++)
			{
				temp.HitCount = newCount + addX * i;//每产出的血量UI
				// The first child gets direction 1 and the second gets -1.
				temp.Dir = -2 * i + 1;
				//原来层级*2+现在分裂他是第几个分裂的病毒
				temp.DivideValue = i + divideValue * 2;
				// Parent value 1 gives children 2 and 3, so every split path gets its own number.
				BarrierBase barrier = GetVenomState(temp.Type);
				barrier.Divide (temp);
			}
		}

		/// <summary>
		/// Builds a single entry straight from the venom table, with coin amount 1 spread over its
		/// split pieces.
		/// </summary>
		public override BarrierBase CreateOneBall(Vector3 pos, int venomID, float hitCount, int childFlag)
		{
			VenomStruct[] venomJson = Singleton<GameJson>.Instance.VenomJson;
			BallVO ballVO = new BallVO();
			ballVO.BallID = venomID;
			ballVO.HitCount = hitCount;
			ballVO.InitPos = new Vector3 (pos.x, pos.y, GameGlobalData.CurBallOffsetZ);
			if (venomJson.Length >= ballVO.BallID)
			{
				VenomStruct t = venomJson [ballVO.BallID - 1];
				ballVO.Type = t.Type;
				ballVO.Scale = (float)t.Scale;
				ballVO.DivideID = t.DivideID;
				ballVO.ShowValue = t.ShowValue;
				ballVO.Shake = (float)t.Shake;
				ballVO.BombScale = (float)t.BombScale;
				ballVO.RatateSpeed = (float)t.RotateSpeed;
				ballVO.DivideCount = t.DivideCount;
				ballVO.MoveSpeed = (float)t.MoveSpeed;
				ballVO.HitEffect = (float)t.HitEffect;
				ballVO.DivideValue = 0;
				ballVO.ChildFlag = childFlag;
				ballVO.CoinDatas = GetCoinVO (1, ballVO.DivideCount);
				GameGlobalData.SetNeedHitCount(ballVO.DivideCount);
			}
			else
			{
				// The ball is still spawned after this error.
				Debug.LogError ("BarrierConfigStruct data is null:" + ballVO.BallID);
			}

			BarrierBase newBarrier = GetVenomState (ballVO.Type);
			newBarrier.Spawn (ballVO);
			return newBarrier;
		}

		#region TimeUpdate

		private void UpdateSpawn(float time)
		{
			// Time keeps adding up even while rounds are held back, so the next round can start as
			// soon as the bound allows.
			_curTime += time;
			if (GameGlobalData.ShowValue <= _showBound)
			{
				int roundsLength = _rounds.Length;
				bool isBoss = false;
				bool isLastRound = false;
				if (!showTips)
				{
					// Single-round levels never reach the last-round branch and keep calling
					// Invading.
					if (roundsLength > 1)
					{
						if (lvType == LvBoss)
						{
							// _roundsIndex equals the round count only after every round has been
							// handed out.
							if (roundsLength == _roundsIndex) {//最后一轮
								isBoss = true;
								isLastRound = true;
							}
						}
						else if (lvType == LvNomal)
						{
							if (roundsLength == _roundsIndex) {
								isBoss = false;
								isLastRound = true;
							} 
						}
					}

					// showTips blocks further calls to Invading, so the notification is sent only
					// once until Invading clears the flag.
					if (isLastRound)
					{
						if (!showTips)
						{
							showTips = true;
							ApplicationFacade.Instance.SendNotification ("BATTLE_BOSSTIPS", isBoss);
						}
					}
					else
					{
						Invading ();
					}
				}
			}
		}

		/// <summary>
		/// Public so that it can be called after the tips notification; clearing showTips lets
		/// UpdateSpawn drive rounds again.
		/// </summary>
		public void Invading()
		{
			if (showTips) {
				showTips = false;
			}

			// The timer resets only when a round actually starts.
			if (_curTime >= _timeMax)
			{
				_curTime = 0;
				if (_listLength > _levelProgress)
				{
					int roundCount = _rounds [_roundsIndex];
					int levelProgress = _levelProgress;

					// The round index moves on before spawning, so UpdateSpawn's last-round check
					// sees the rounds already used.
					_roundsIndex++;

					const int length = 3;
					// Batches hold three entries each. A round of 7 gives 2 full batches plus a
					// remainder of 1, which become batches of 3, 3 and 1.
					int batchCount = roundCount / length;
					int remainder = roundCount % length;//余数
					if (batchCount == 0)
					{//不够3个病毒
						// Small rounds spawn at once and advance progress by the whole round.
						_levelProgress += roundCount;
						for (int i = levelProgress; i < _levelProgress; i++)
						{
							BallVO data = _dataList [i];
							BarrierBase barrier = GetVenomState (data.Type);
							barrier.Spawn (data);
						}

						// The spawn timer is cancelled once every entry has been handed out.
						if (_listLength <= _levelProgress)
						{
							_timer.Cancel ();
						}
					}
					else
					{//至少3个病毒
						if (remainder > 0)
						{
							batchCount++;
						}

						// Progress moves ahead for each batch right away, even though the batch
						// spawns later.
						for (int i = 0; i < batchCount; i++)
						{
							//当到最后一次并且还有余数
							if (i == batchCount - 1)
							{
								if (remainder == 0)
								{
									_levelProgress += length;
								}
								else
								{
									_levelProgress += remainder;
								}
							}
							else
							{
								_levelProgress += length;
							}

							// Each batch pushes one start and end pair. The callbacks read from
							// the front, so they expect to fire in the order they were registered.
							_spawnBatchBounds.Add (levelProgress);
							_spawnBatchBounds.Add (_levelProgress);
							levelProgress = _levelProgress;

							//每隔1秒生成一批
							Timer.Register (1f * i, () =>
								{
									// Batch i fires i seconds after its round, so batch 0 comes
									// first and takes the oldest pair.
									int start = _spawnBatchBounds[0];
									int end = _spawnBatchBounds [1];
									_spawnBatchBounds.RemoveAt (0);
									_spawnBatchBounds.RemoveAt (0);
									for (int j = start; j < end; j++) {
										BallVO data = _dataList [j];
										BarrierBase barrier = GetVenomState (data.Type);
										barrier.Spawn (data);
									}

									if (_listLength <= _levelProgress) {
										_timer.Cancel ();
									}
								});
						}//end for
					}//end else
				}
			}
		}
		#endregion

		/// <summary>
		/// The type chooses both the component class and the prefab path that serves as the pool
		/// key.
		/// </summary>
		private BarrierBase GetVenomState(int type)
		{
			switch ((Venom)type) {
			case Venom.Common:
			// Unlisted type values share the Common prefab.
			default:
				return GetBall<VenomCommon> ("GameObject/Venom/Venom0");
			case Venom.Healer:
				return GetBall<VenomHealer> ("GameObject/Venom/VenomHealer");
			case Venom.Slower:
				return GetBall<VenomSlower> ("GameObject/Venom/VenomSlower");
			case Venom.Spawner:
				return GetBall<VenomSpawner> ("GameObject/Venom/VenomSpawner");
			case Venom.Tracker:
				return GetBall<VenomTracker> ("GameObject/Venom/VenomTracker");
			case Venom.Rengenerationer:
				return GetBall<VenomRegenerationer> ("GameObject/Venom/VenomRegenerationer");
			case Venom.Splasher:
				return GetBall<VenomSplasher> ("GameObject/Venom/VenomSplasher");
			case Venom.Sprinter:
				return GetBall<VenomSprinter> ("GameObject/Venom/VenomSprinter");
			case Venom.Blaster:
				return GetBall<VenomBlaster> ("GameObject/Venom/VenomBlaster");
			case Venom.Obstacle:
				return GetBall<VenomObstacle> ("GameObject/Venom/VenomObstacle");
			}
		}

		//随机出生点
		private Vector3 GetInitPos(LevelStruct level, int num, int divideCount)
		{
			// One of the level's x positions is picked at random and mirrored to either side.
			int index = UnityEngine.Random.Range(0, level.InitPos.Length);
			// Entry n gets depth 2n. The global is left at that value, and later splits continue
			// from it.
			GameGlobalData.CurBallOffsetZ = 2 * num;
			int dir = UnityEngine.Random.Range (0, 100) >= 50 ? 1 : -1;
			// The starting height depends on the chosen side and on the split count.
			if (divideCount <= 2)
			{
				return new Vector3 (level.InitPos[index] * dir, dir == 1 ? 10f : 9.3f, GameGlobalData.CurBallOffsetZ);
			}
			else if (divideCount == 5)
			{
				// Barriers with a split count of 5 always start at x = 0.
				return new Vector3 (0, dir == 1 ? 10f : 9.3f, GameGlobalData.CurBallOffsetZ);
			}

			return new Vector3 (level.InitPos [index] * dir, dir == 1 ? 10.2f : 10, GameGlobalData.CurBallOffsetZ);
		}

		private List<BallVO> CreateBattleData(BarrierCombineStruct combine, LevelStruct level)
		{
			int barrierBallLength = combine.BallID.Length;
			// Hit counts and directions must be a whole multiple of the ball count. Otherwise
			// nothing is built and null is returned.
			if (combine.HitCont.Length % barrierBallLength != 0 ||
			    combine.Dir.Length % barrierBallLength != 0)
			{
				Debug.LogError ("combine length is error :");
				return null;
			}
			VenomStruct[] venomJson = Singleton<GameJson>.Instance.VenomJson;

			CoinLevelStruct cf = Singleton<GameJson>.Instance.CoinLevelJson [GameGlobalData.CoinCountLevel];
			float coinValue = cf.CoinCount;
			_showBound = level.ShowBound;
			_rounds = combine.Rounds;
			List<BallVO> battleData = new List<BallVO>();
			List<int> hasItemNum = new List<int> ();

			for (int i = 0; i < barrierBallLength; i++)
			{
				BallVO ballVo = new BallVO();
				ballVo.BallID = combine.BallID [i];
				ballVo.HitCount = GameUtils.UnitToFloat (combine.HitCont [i]);
				ballVo.HitCount = lowerHp (ballVo.HitCount);
				if (venomJson.Length >= ballVo.BallID)
				{
					VenomStruct t = venomJson [ballVo.BallID - 1];
					ballVo.Type = t.Type;
					ballVo.Scale = (float)t.Scale;
					ballVo.DivideID = t.DivideID;	
					ballVo.ShowValue = t.ShowValue;
					ballVo.Shake = (float)t.Shake;
					ballVo.BombScale = (float)t.BombScale;
					ballVo.RatateSpeed = (float)t.RotateSpeed;
					ballVo.DivideCount = t.DivideCount;
					ballVo.MoveSpeed = (float)t.MoveSpeed;
					ballVo.HitEffect = (float)t.HitEffect;
					ballVo.DivideValue = 0;
					ballVo.ChildFlag = 0;
					// Example: combination coin 0.5 times a coin level value of 30 gives 15 coins,
					// split across the barrier's pieces.
					int costNum = Mathf.RoundToInt(combine.Coin [i] * coinValue);
					ballVo.CoinDatas = GetCoinVO (costNum, ballVo.DivideCount);
					// The list index doubles as the depth slot for the starting position.
					ballVo.InitPos = GetInitPos (level, i, ballVo.DivideCount);
					// Only barriers with a split count above 2 can carry an item.
					if (ballVo.DivideCount > 2)
					{
						hasItemNum.Add (i);
					}
					GameGlobalData.SetNeedHitCount(ballVo.DivideCount);
					battleData.Add (ballVo);
				}
				else
				{
					Debug.LogError ("BarrierConfigStruct data is null:" + ballVo.BallID);
					return null;
				}
			}

			// The candidate indices are shuffled, so the items land on randomly chosen barriers.
			hasItemNum = GetDisorderList (hasItemNum);
			// The item count is read from the level table at the global current level, not from
			// the level argument.
			LevelStruct lf = Singleton<GameJson>.Instance.LevelJson [GameGlobalData.CurLevel];
			int[] dropNums = lf.ItemsDropNum;
			// The first drop count caps how many of the shuffled candidates get an item.
			int itemNum = dropNums [0];
			while (hasItemNum.Count > 0)
			{
				int eIndex = hasItemNum[0];
				hasItemNum.RemoveAt (0);
				if (itemNum <= 0)
				{
					break;
				}
				// Writing the changed entry back into the list is what stores the item flag.
				for (int j = 0; j < battleData.Count; j++)
				{
					if (eIndex == j)
					{
						BallVO ball = battleData[j];
						ball.HasItem = 1;
						battleData[j] = ball;
						itemNum--;
					}
				}
			}

			return battleData;
		}

		/// <summary>
		/// Draws random positions and moves each picked value across, so the input list ends up
		/// empty.
		/// </summary>
		public static List<int> GetDisorderList(List<int> arr)
		{
			List<int> temp = new List<int>();
			int iLen = arr.Count;

			// The loop ends once every original entry has been moved.
			while (temp.Count < iLen)
			{
				int i = UnityEngine.Random.Range(0, arr.Count);
				if(!temp.Contains(arr[i]))
				{
					temp.Add(arr[i]);
					arr.Remove(arr[i]);
				}
			}
			return temp;
		}

		//降低之前关卡失败的难度
		/// <summary>
		/// 降低之前关卡失败的难度
		/// </summary>
		/// <returns>新血量</returns>
		/// <param name="oldHp">Old hp.</param>
		private float lowerHp(float oldHp)
		{
			// Example with 4 failures: (4-2)*0.05 gives a cut of 0.1, so health 57 loses
			// floor(5.7) = 5 and becomes 52.
			int failCount = GameGlobalData.FailCount;//失败次数
			int lowerValue = 2;//失败2次后开始降低
			float lowerBase = 0.05f;//降落0.05
			float lowerMax = 0.2f;//最大降落血量的0.2

			// The first two failures do not change health.
			if (failCount < lowerValue)
				return oldHp;
			
			// The cut rises by 0.05 with each failure past the second and stops at 0.2, which is
			// reached at 6 failures.
			int temp = Mathf.Max (failCount - lowerValue, 0);
			float newLow = temp * lowerBase;
			float reallyLower = Mathf.Min (newLow, lowerMax);
			float newHp = reallyLower * oldHp;//降低的血量
			// The removed amount is rounded down, so at most a fraction of a point is saved.
			float resultHp = oldHp - Mathf.Floor (newHp);//血量
			return resultHp;
		}
	}
}
