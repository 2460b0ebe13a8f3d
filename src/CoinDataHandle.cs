/*
 * Turns the current fire power, level and failure count into four weights, converts them into
 * cumulative percentage thresholds, and picks a weighted index from a random roll. Init reads the
 * shared game data and fills the threshold list. It must run before GetCoinIndex, which otherwise
 * sees an empty list and returns 0. GetCoinLevelValue returns the coin total from the same Init
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
	public class CoinDataHandle : Singleton<CoinDataHandle> 
	{
		//奖励评定算法:
		//(火力值*100/关卡) + (火力值*100/关卡) + (关卡*100/火力值) + (关卡*100/(火力值 + 50*失败次数))

		private float _power;			//火力值
		private int _level;				//关卡
		private int _failCount;	 		//失败次数
		private float _coinLevelValue;	//金币总数

		private float _coin_1
		{
			get
			{ 
				return (_power * 100f / _level);
			}
		}

		private float _coin_2
		{
			get
			{
				return _coin_1;
			}
		}

		private float _coin_3
		{
			get
			{ 
				return (_level * 100f / _power);
			}	
		}

		private float _coin_4		
		{
			get
			{ 
				return (_level * 100f / (_power + 50 * _failCount));
			}
		}

		/// <summary>
		/// Cumulative thresholds, one for each weight in order; the last one is near 100 but can
		/// drift from it by rounding.
		/// </summary>
		private List<int> _rateList = new List<int>();

		public void Init()
		{
			FirePowerStruct powerJson = Singleton<GameJson>.Instance.FirePowerJson[GameGlobalData.FirePowerLevel];
			CoinLevelStruct coinJson = Singleton<GameJson>.Instance.CoinLevelJson[GameGlobalData.CoinCountLevel];
			_power = GameUtils.UnitToFloat(powerJson.Power);
			_level = GameGlobalData.ActualLevel;
			_failCount = GameGlobalData.FailCount;
			_coinLevelValue = coinJson.CoinCount;

			// Example: power 1, level 1, no failures gives every weight 100, total 400, so the
			// thresholds become 25, 50, 75, 100.
			float totalRate = _coin_1 + _coin_2 + _coin_3 + _coin_4;
			_rateList.Clear ();
			_rateList.Add(Mathf.RoundToInt(_coin_1 / totalRate * 100));
			_rateList.Add(_rateList[0] + Mathf.RoundToInt(_coin_2 / totalRate * 100));
			_rateList.Add(_rateList[1] + Mathf.RoundToInt(_coin_3 / totalRate * 100));
			_rateList.Add(_rateList[2] + Mathf.RoundToInt(_coin_4 / totalRate * 100));
		}

		public int GetCoinIndex()
		{
			// The roll runs from 0 to 100 inclusive, because the integer Range excludes its upper
			// bound. With thresholds 25, 50, 75, 100, a roll of 60 returns 2. A roll above the
			// last threshold falls through to 0.
			int randomPercent = UnityEngine.Random.Range(0, 101);

			for (int i = 0; i < _rateList.Count; i++)
			{
				if (randomPercent <= _rateList [i])
				{
					return i;
				}
			}

			return 0;
		}

		public int GetCoinLevelValue()
		{
			return (int)_coinLevelValue;
		}
	}
}
