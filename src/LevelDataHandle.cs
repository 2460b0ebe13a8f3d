/*
 * Turns a level's configured total HP, coin total and weighted monster ids into a concrete list of
 * monsters, scaled to the player's fire rate and power levels. The constructor only stores the
 * tables. Init then builds cumulative weight percentages, a DPS figure, the 2.7-second output
 * `_ave`, three round HP totals split 20/30/50 percent, and a hit-count range for each round.
 * SetRounds must run after Init: it fills `_roundList` with three rounds of monsters, each trimmed
 * so a round's HP adds up to its total. RefreshBarrierCombineJson, GetHitCount, GetHps and
 * GetRounds then flatten `_roundList` in round order.
 */
namespace jalvoLia {
	using System.Collections.Generic;
	
	using UnityEngine;

	/// <summary>
	/// Level data handle.
	/// 載入關卡時要做的事 可以放這
	/// </summary>
	public class LevelDataHandle {
		#region 字段
		/// <summary>
		/// 各等級 射速表
		/// </summary>
		private FireSpeedStruct[] _speedJson;

		/// <summary>
		/// 各等級 火力表
		/// </summary>
		private FirePowerStruct[] _powerJson;

		/// <summary>
		/// 關卡配置
		/// </summary>
		private BarrierCombineStruct _barrierCombineJson;

		/// <summary>
		/// 怪物類型
		/// </summary>
		private int[] _venomIds;

		/// <summary>
		/// 怪物 權重
		/// </summary>
		private float[] _venomWeights;

		/// <summary>
		/// 當前等級火力 DPS
		/// </summary>
		private float _dps;

		/// <summary>
		/// 當前等級火力理論最大輸出值 需要 2.7秒 炸掉 3條第一回合怪
		/// </summary>
		private float _ave;

		/// <summary>
		/// 關卡總血量
		/// </summary>
		private float _totalHp;

		/// <summary>
		/// 關卡總金幣數
		/// </summary>
		private int _coin;

		/// <summary>
		/// 輪回數集合
		/// </summary>
		private List<List<RoundVO>> _roundList = new List<List<RoundVO>>();

		/// <summary>
		/// 一輪血量範圍
		/// </summary>
		private List<RoundHpRangeVO> _roundHpRangeList = new List<RoundHpRangeVO>();

		/// <summary>
		/// 每一回合血量總量
		/// </summary>
		private List<float> _roundHps = new List<float>();

		/// <summary>
		/// 每回合 佔總血量的比率為 
		/// 第一回合 0.2
		/// 第二回合 0.3
		/// 第三回合 0.5
		/// </summary>
		private float[] _hpRate = new float[] { 0.2f, 0.3f, 0.5f };

		/// <summary>
		/// 第三回合 對多餘血量分配
		/// </summary>
		private float[] _thridRoundRate = new float[] { 0.2f, 0.4f, 0.6f, 0.8f, 1f };

		#endregion 字段

		#region 方法
		/// <summary>
		/// Stores the speed, power and level tables; nothing is derived from them until Init runs.
		/// </summary>
		public LevelDataHandle(FireSpeedStruct[] speedJson, FirePowerStruct[] powerJson, BarrierCombineStruct json) {
				_speedJson = speedJson;
				_powerJson = powerJson;
				_barrierCombineJson = json;
			}

			/// <summary>
			/// Zero until Init has run SetAve.
			/// </summary>
			public float RedAve {
				get { return _ave; }
			}

			/// <summary>
			/// speedLevel and powerLevel index straight into the tables, so each must be a valid
			/// index. Later steps depend on earlier ones: SetAve reads `_dps`, and SetRoundHpRange
			/// reads `_ave`.
			/// </summary>
			public void Init(int speedLevel, int powerLevel) {
				// 初始化 基礎數據
				_totalHp = GameUtils.UnitToFloat(_barrierCombineJson.TotalHp);
				_coin = _barrierCombineJson.CoinNum;
				_venomIds = _barrierCombineJson.VenomIDs;
				var weights = _barrierCombineJson.VenomWeights;
				_venomWeights = new float[weights.Length];
				// Weights are summed as integers. An empty weight array throws at index 0 below.
				var total = 0;
				for (var i = 0; i < weights.Length; i++) {
					total += weights[i];
				}

				// Builds cumulative percentages. For example, weights {1, 3} give a total of 4 and
				// `_venomWeights` {25, 100}, which GetVenomWeightIndex compares against a 0–100
				// draw.
				_venomWeights[0] = (float)(weights[0]) / (float)total * 100;
				for (var i = 1; i < weights.Length; ++i) {
					_venomWeights[i] = _venomWeights[i - 1] + (float)weights[i] / (float)total * 100;
				}

				// 結算最大dps
				SetDps(speedLevel, powerLevel);
				// DPS 2.7秒的輸出 等於 ave
				SetAve();
				// 設定一輪的血量總量
				SetRoundHp();
				// 設定一輪血量總量範圍
				SetRoundHpRange();
			}

			/// <summary>
			/// Sets the rounds.
			/// </summary>
			public void SetRounds() {
				// Reads the first three round totals from `_roundHps`. Each call appends three
				// more lists to `_roundList`.
				SetOneRound(_roundHps[0]);
				SetSecondRound(_roundHps[1]);
				SetThridRound(_roundHps[2]);
			}

			/// <summary>
			/// 只有初次時才會用到
			/// 設定 金幣 血量 類型 方向
			/// 生成 一場關卡總輪數
			/// </summary>
			/// <returns>The battle needs.</returns>
			/// <param name="level">Level.</param>
			public BarrierCombineStruct RefreshBarrierCombineJson(int level) {
				// Flattens every monster into parallel arrays in round order. The direction is a
				// random 0 or 1, because Random.Range with int arguments excludes the upper bound.
				var ids = new List<int>();
				var hits = new List<string>();
				var dirs = new List<int>();
				var coins = new List<int>();
				var rounds = new List<int>();
				// Empty rounds are left out of `rounds`, so its entries count monsters only for
				// rounds that have any.
				for (var i = 0; i < _roundList.Count; ++i) {
					if (_roundList[i].Count != 0) {
						rounds.Add(_roundList[i].Count);
					}

					for (var j = 0; j < _roundList[i].Count; ++j) {
						ids.Add(_roundList[i][j].id);
						hits.Add(GameUtils.FloatToUnit(_roundList[i][j].hitCount));
						dirs.Add(UnityEngine.Random.Range(0, 2));
						coins.Add((int)_roundList[i][j].coin);
					}
				}

				// A boss is appended to the last non-empty round. This needs at least one
				// non-empty round; otherwise `rounds.Count - 1` is -1. The boss coin is computed
				// from its hit count, not from an HP value.
				if (_barrierCombineJson.BossID != 0) {
					ids.Add(_barrierCombineJson.BossID);
					var hitCount = GetBossHitCount(level);
					hits.Add(GameUtils.FloatToUnit(hitCount));
					dirs.Add(UnityEngine.Random.Range(0, 2));
					var coin = GetCoin(hitCount);
					coins.Add((int)coin);
					rounds[rounds.Count - 1] += 1;
				}

				_barrierCombineJson.BallID = ids.ToArray();
				_barrierCombineJson.HitCont = hits.ToArray();
				_barrierCombineJson.Dir = dirs.ToArray();
				_barrierCombineJson.Coin = coins.ToArray();
				_barrierCombineJson.Rounds = rounds.ToArray();
				return _barrierCombineJson;
			}

			/// <summary>
			/// Same order as the ids written by RefreshBarrierCombineJson, but without the boss.
			/// </summary>
			public string[] GetHitCount() {
				var hitStrs = new List<string>();
				for (var i = 0; i < _roundList.Count; ++i) {
					for (var j = 0; j < _roundList[i].Count; ++j) {
						hitStrs.Add(GameUtils.FloatToUnit(_roundList[i][j].hitCount));
					}
				}

				return hitStrs.ToArray();
			}

			public string[] GetHps() {
				var hpStrs = new List<string>();
				for (var i = 0; i < _roundList.Count; ++i) {
					for (var j = 0; j < _roundList[i].Count; ++j) {
						hpStrs.Add(GameUtils.FloatToUnit(_roundList[i][j].hp));
					}
				}

				return hpStrs.ToArray();
			}

			/// <summary>
			/// Same counts as RefreshBarrierCombineJson produces, but without the extra boss slot.
			/// </summary>
			public int[] GetRounds() {
				var rounds = new List<int>();
				for (var i = 0; i < _roundList.Count; ++i) {
					if (_roundList[i].Count != 0) {
						rounds.Add(_roundList[i].Count);
					}
				}

				return rounds.ToArray();
			}

			/// <summary>
			/// Fire rate counts fully up to 50, at half weight from 50 to 100, and is capped beyond
			/// that. For example, speed 80 with power 2 gives 2 × (30 × 0.5 + 50) = 130. Speed 100
			/// and above both give power × 75.
			/// </summary>
			private void SetDps(int speedLevel, int powerLevel) {
				var speed = _speedJson[speedLevel].Count;
				var power = GameUtils.UnitToFloat(_powerJson[powerLevel].Power);
				if (speed <= 50) {
					_dps = speed * power;
				} else if (speed <= 100) {
					_dps = power * ((speed - 50) * 0.5f + 50);
				} else {
					_dps = power * 75;
				}
			}

			/// <summary>
			/// 計算出 關卡平均血量
			/// </summary>
			private void SetAve() {
				_ave = _dps * 2.7f;
			}

			/// <summary>
			/// 將各輪的血量算出來
			/// </summary>
			private void SetRoundHp() {
				// Each round total is rounded up. For example, total HP 1000 gives 200, 300 and
				// 500.
				for (var i = 0; i < _hpRate.Length; ++i) {
					_roundHps.Add(Mathf.Ceil(_totalHp * _hpRate[i]));
				}
			}

			/// <summary>
			/// 設置 各輪血量範圍
			/// </summary>
			private void SetRoundHpRange() {
				// Ranges are multiples of `_ave`. For example, `_ave` 1000 gives hit counts of
				// about 10–1880, 100–2220 and 200–3000 for rounds one to three.
				_roundHpRangeList.Clear();
				var count = 3;
				var minMultiple = new float[] { 0.01f, 0.1f, 0.2f };
				var maxMultiple = new float[] { 1.88f, 2.22f, 3f };
				for (var i = 0; i < count; ++i) {
					var vo = new RoundHpRangeVO();
					vo.minHp = Mathf.Ceil(_ave * minMultiple[i]);
					vo.maxHp = Mathf.Ceil(_ave * maxMultiple[i]);
					_roundHpRangeList.Add(vo);
				}
			}

			/// <summary>
			/// 產第一回合怪
			/// </summary>
			/// <param name="hp">Hp.</param>
			private void SetOneRound(float hp) {
				// The first monster always uses the range minimum. If that alone exceeds the round
				// total, `hasHp` goes negative and the round holds that single monster.
				var list = new List<RoundVO>();
				var hpRange = _roundHpRangeList[0];
				var vo = new RoundVO();
				var id = GetVenomWeightIndex();
				vo.id = _venomIds[id];
				vo.hitCount = hpRange.minHp * 1;
				vo.hp = GetSingleHp(vo.id, vo.hitCount);
				vo.coin = GetCoin(vo.hp);
				list.Add(vo);
				var hasHp = hp - vo.hp;
				// Adds random-sized monsters until the budget is spent. Each pass must remove a
				// positive amount, which holds while the range minimum is at least 1.
				while (hasHp > 0) {
					vo = new RoundVO();
					id = GetVenomWeightIndex();
					vo.id = _venomIds[id];
					vo.hitCount = GetHitCount(hpRange.minHp, hpRange.maxHp);
					var hitHp = GetSingleHp(vo.id, vo.hitCount);
					// The last monster is shrunk to the HP that is left, and its hit count is
					// recomputed from that HP, so the round's HP sums to its total.
					if (hitHp > hasHp) {
						vo.hp = hasHp;
						vo.hitCount = SingleHpToHitCount(vo.id, vo.hp);
					} else {
						vo.hp = hitHp;
					}

					vo.coin = GetCoin(vo.hp);
					list.Add(vo);
					hasHp -= vo.hp;
				}

				_roundList.Add(list);
			}

			/// <summary>
			/// Same procedure as SetOneRound, but with the second round's range.
			/// </summary>
			private void SetSecondRound(float hp) {
				var list = new List<RoundVO>();
				var hpRange = _roundHpRangeList[1];
				var vo = new RoundVO();
				var id = GetVenomWeightIndex();
				vo.id = _venomIds[id];
				vo.hitCount = hpRange.minHp * 1;
				vo.hp = GetSingleHp(vo.id, vo.hitCount);
				vo.coin = GetCoin(vo.hp);
				list.Add(vo);
				var hasHp = hp - vo.hp;
				while (hasHp > 0) {
					vo = new RoundVO();
					id = GetVenomWeightIndex();
					vo.id = _venomIds[id];
					vo.hitCount = GetHitCount(hpRange.minHp, hpRange.maxHp);
					var hitHp = GetSingleHp(vo.id, vo.hitCount);
					if (hitHp > hasHp) {
						vo.hp = hasHp;
						vo.hitCount = SingleHpToHitCount(vo.id, vo.hp);
					} else {
						vo.hp = hitHp;
					}

					vo.coin = GetCoin(vo.hp);
					list.Add(vo);
					hasHp -= vo.hp;
				}

				_roundList.Add(list);
			}

			/// <summary>
			/// Up to five opening monsters get 20%, 40%, 60%, 80% and 100% of the range minimum,
			/// rounded up. A minimum of 20 gives hit counts 4, 8, 12, 16 and 20.
			/// </summary>
			private void SetThridRound(float hp) {
				var list = new List<RoundVO>();
				var hpRange = _roundHpRangeList[2];
				var hasHp = hp;
				for (var i = 0; i < _thridRoundRate.Length; ++i) {
					if (hasHp > 0) {
						var vo = new RoundVO();
						var id = GetVenomWeightIndex();
						vo.id = _venomIds[id];
						vo.hitCount = Mathf.Ceil(hpRange.minHp * _thridRoundRate[i]);
						float hitHp = GetSingleHp(vo.id, vo.hitCount);
						if (hitHp > hasHp) {
							vo.hp = hasHp;
							vo.hitCount = SingleHpToHitCount(vo.id, vo.hp);
						} else {
							vo.hp = hitHp;
						}

						vo.coin = GetCoin(vo.hp);
						list.Add(vo);
						hasHp -= vo.hp;
					}
				}

				// Any HP still left after the five openers is filled with random-sized monsters,
				// as in the first two rounds.
				while (hasHp > 0) {
					var vo = new RoundVO();
					var id = GetVenomWeightIndex();
					vo.id = _venomIds[id];
					vo.hitCount = GetHitCount(hpRange.minHp, hpRange.maxHp);
					var hitHp = GetSingleHp(vo.id, vo.hitCount);
					if (hitHp > hasHp) {
						vo.hp = hasHp;
						vo.hitCount = SingleHpToHitCount(vo.id, vo.hp);
					} else {
						vo.hp = hitHp;
					}

					vo.coin = GetCoin(vo.hp);
					list.Add(vo);
					hasHp -= vo.hp;
				}

				_roundList.Add(list);
			}

			/// <summary>
			/// 正常計算獲得多少金幣
			/// </summary>
			/// <returns>The coin.</returns>
			/// <param name="hp">Hp.</param>
			private float GetCoin(float hp) {
				// Coins are a share of the level total proportional to HP, rounded up. For
				// example, 50 HP out of 1000 with 200 coins gives 10. Because of the rounding up,
				// the sum over all monsters can exceed `_coin`.
				return Mathf.Ceil(hp * _coin / _totalHp);
			}

			/// <summary>
			/// 血量 與 怪物id 設倒數方式計算
			/// </summary>
			/// <param name="id">Identifier.</param>
			/// <param name="hitCount">Hit count.</param>
			private float GetSingleHp(int id, float hitCount) {
				// The multiplier cycles 1 to 5 across ids; for example, id 7 gives (6 % 5) + 1 =
				// 2. Ids 26–30 instead sum a 1.5× geometric series and are not rounded: id 28
				// gives hitCount × (1 + 1.5 + 2.25) = 4.75 × hitCount.
				var hitCountIndex = (id - 1) % 5 + 1;
				if (id >= 26 && id <= 30) {
					var count = 0f;
					for (var i = 0; i < hitCountIndex; ++i) {
						count += (hitCount * Mathf.Pow(1.5f, i));
					}

					return count;
				}

				return Mathf.Ceil(hitCount * hitCountIndex);
			}

			private float SingleHpToHitCount(int id, float hp) {
				// Inverts GetSingleHp using the HP of one hit. For example, id 7 with 9 HP gives
				// ceil(9 / 2) = 5 hits.
				return Mathf.Ceil(hp / GetSingleHp(id, 1));
			}

			private float GetHitCount(float min, float max) {
				// Draws 0–100 inclusive, so `rand` runs from 0.00 to 1.00 in steps of 0.01. For
				// example, min 10, max 20 and a draw of 35 give ceil(13.5) = 14.
				var rand = UnityEngine.Random.Range(0, 101) / 100f;
				var count = rand * (max - min) + min;
				return Mathf.Ceil(count);
			}

			/// <summary>
			/// 注意！<see cref="_venomWeights"/>在初始化的時候被賦予過一次獨立的計算過程，返回下標索引。
			/// </summary>
			/// <returns>The venom weight.</returns>
			private int GetVenomWeightIndex() {
				// Returns the first slot whose cumulative bound is at least the 0–100 draw. With
				// bounds {25, 100}, draws 0–25 pick slot 0. Index 0 is the fallback when rounding
				// leaves the last bound just under 100.
				var value = UnityEngine.Random.Range(0, 101);
				for (var i = 0; i < _venomWeights.Length; ++i) {
					if (value <= _venomWeights[i]) {
						return i;
					}
				}

				return 0;
			}

			private float GetBossHitCount(int level) {
				var fixedNumber = 0.27f;
				// The multiplier grows by 0.5 per level and caps at 36 from level 53 on. At level
				// 1 it is 10 × 0.27 = 2.7, matching the `_ave` factor.
				var num = Mathf.Min((9 + (level + 1) / 2f), 36f) * fixedNumber * _dps;
				return Mathf.Ceil(num);
			}
		#endregion 方法
	}
}
