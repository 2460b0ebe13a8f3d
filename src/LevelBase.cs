/*
 * Base level controller that keeps pooled barrier objects per prefab key and hides or reuses them
 * instead of destroying them. It also owns a spawn timer, which subclasses create in SetTimer and
 * this class pauses, resumes and cancels. The pause, stop, continue and clean helpers stop or
 * start that timer and then visit the pooled objects. GetCoinVO splits a coin amount into
 * per-piece coin counts, with one piece for every part a barrier can end up split into.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
	public class LevelBase
	{
		/// <summary>
		/// Spawn entries for the level; SetLevelData reuses the same list across levels instead of
		/// reallocating it.
		/// </summary>
		protected List<BallVO> _dataList;
		protected Timer _timer;
		/// <summary>
		/// Count of entries already handed out for spawning; subclasses advance it.
		/// </summary>
		protected int _levelProgress;
		public int LevelProgress { get { return _levelProgress; } }
		//不同病毒的对象池，避免一次实例化很多病毒，GC会耗时
		protected Dictionary<string, List<BarrierBase>> _objPool;

		public LevelBase()
		{
			_objPool = new Dictionary<string, List<BarrierBase>> ();
		}
			
		/// <summary>
		/// Only resets the entry list; overrides call this first and then fill it.
		/// </summary>
		public virtual void SetLevelData(int curLevel, LevelStruct level)
		{
			if (_dataList == null)
			{
				_dataList = new List<BallVO> ();
			}
			else
			{
				_dataList.Clear ();
			}
		}

		public virtual void SetTimer()
		{
			
		}

		public virtual void StopTimer()
		{
			// Each timer helper checks the cancelled flag so that a finished timer is never
			// paused, resumed or cancelled twice.
			if (_timer != null && !_timer.isCancelled)
			{
				_timer.Cancel ();
			}
		}

		public virtual void PauseTimer()
		{
			if (_timer != null && !_timer.isPaused && !_timer.isCancelled)
			{
				_timer.Pause ();
			}
		}

		public virtual void ResumeTimer()
		{
			if (_timer != null && _timer.isPaused && !_timer.isCancelled) {
				_timer.Resume ();
			}
		}

		public virtual float GetCurProgress()
		{
			return 0;
		}

		public virtual void Divide(Vector3 pos, BallVO ballVO)
		{
			
		}

		public virtual BarrierBase CreateOneBall(Vector3 pos, int venomID, float hitCount, int childFlag)
		{
			return null;
		}

		#region 病毒控制 

		//清空所有病毒缓存池（当前生成的正在做中的病毒）
		public void CleanAllBallList()
		{
			// The timer is stopped first so that no new barriers appear while the active ones are
			// being cleaned.
			StopTimer ();

			foreach (List<BarrierBase> objList in _objPool.Values)
			{
				for (int j = 0; j < objList.Count; j++) {
					// Inactive objects are already back in the pool, so only active ones are
					// cleaned.
					if (objList [j].gameObject.activeSelf) {
						objList [j].Clean ();
					}
				}
			}
		}

		//暂停缓存池中的所有病毒
		public void Pause()
		{
			PauseTimer ();

			// Unlike Stop, this pauses every pooled object whether it is active or not.
			foreach (string key in _objPool.Keys)
			{
				Pause (key);
			}
		}

		//暂停缓存池指定病毒（指定对象类型）
		public void Pause(string key)
		{
			// An unknown key does nothing.
			if (_objPool.ContainsKey (key)) {
				List<BarrierBase> objList = _objPool [key];
				for (int j = 0; j < objList.Count; j++) {
					objList [j].Pause ();
				}
			}
		}

		public void Stop()
		{
			StopTimer ();

			foreach (List<BarrierBase> objList in _objPool.Values)
			{
				for (int j = 0; j < objList.Count; j++) {
					// Stop pauses only active objects and cancels the timer, so Continue can
					// resume the objects but not the spawn timer.
					if (objList [j].gameObject.activeSelf) {
						objList [j].Pause ();
					}
				}
			}
		}

		public void Continue()
		{
			ResumeTimer ();

			foreach (List<BarrierBase> objList in _objPool.Values)
			{
				for (int j = 0; j < objList.Count; j++) {
					if (objList [j].gameObject.activeSelf) {
						objList [j].Continue ();
					}
				}
			}
		}

		public void OnIce(bool isActive)
		{
		}

		//获取一个病毒位置 -- SpriteMask使用
		public Transform GetBarrierTran()
		{
			// Returns the first active object in dictionary order, or null when none is active.
			foreach (List<BarrierBase> objList in _objPool.Values)
			{
				for (int j = 0; j < objList.Count; j++) {
					if (objList [j].gameObject.activeSelf) {
						return objList [j].transform;
					}
				}
			}

			return null;
		}

		//获取所有病毒位置 -- SpriteMask使用
		public Transform[] GetBarrierTrans()
		{
			// Builds a fresh array on each call.
			List<Transform> temp = new List<Transform>();

			foreach (List<BarrierBase> objList in _objPool.Values)
			{
				for (int j = 0; j < objList.Count; j++) {
					if (objList [j].gameObject.activeSelf) {
						temp.Add(objList [j].transform);
					}
				}
			}

			return temp.ToArray();
		}

		//生成一个病毒
		public T GetBall<T>(string key)where T:BarrierBase
		{
			// The key is also the Resources path, so each prefab gets its own pool list, created
			// the first time that key is used.
			List<BarrierBase> objList = null;
			if (_objPool.ContainsKey (key))
			{
				objList = _objPool [key];
			}
			else
			{
				objList = new List<BarrierBase> ();
				_objPool.Add (key, objList);
			}

			// An inactive pooled object is reactivated and reused before any new instance is made.
			for (int j = 0; j < objList.Count; j++)
			{
				if (!objList [j].gameObject.activeSelf)
				{
					objList [j].gameObject.SetActive (true);
					return objList [j] as T;
				}
			}

			// The pool grows by one only when every object under this key is active.
			T ball = GameObject.Instantiate (Resources.Load<T>(key));
			// New instances are parented under the sprite layer.
			ball.SetParent (Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SPRITE));
			objList.Add (ball);
			return ball;
		}

		#endregion

		#region 金币

		/// <summary>
		/// Splits jsonCost into 2^(divideCount-1) pieces, one coin set per piece. For example,
		/// divideCount 3 gives 4 pieces.
		/// </summary>
		protected CoinVO[][] GetCoinVO(int jsonCost, int divideCount)
		{
			CoinStruct[] coinTable = Singleton<GameJson>.Instance.CoinJson;
			// divideCount 1 gives one piece, 2 gives two, 3 gives four.
			int pieceCount = (int)Mathf.Pow(2f, divideCount - 1);
			CoinVO[][] coinVos = new CoinVO[pieceCount][];
			int[] divideSumArr = new int[pieceCount];
			if (divideCount == 1)
			{
				divideSumArr [0] = jsonCost;
			}
			else if (jsonCost < pieceCount)
			{
				// Too few coins to give one to each piece: cost 2 over 4 pieces gives 1, 1, 0, 0.
				for (int i = 0; i < jsonCost; i++)
				{
					divideSumArr [i] = 1;
				}

				for (int j = jsonCost; j < pieceCount; j++)
				{
					divideSumArr [j] = 0;
				}
			}
			else
			{
				// Random split in which each draw leaves room for the pieces still to fill.
				// Example with cost 10 over 4 pieces: Range(1,6) gives 3, leaving 7. Next,
				// Range(1,5) gives 2, leaving 5. Next, Range(1,4) gives 2, leaving 3. The last
				// piece takes that 3, and 3+2+2+3 = 10.
				divideSumArr [0] = UnityEngine.Random.Range (1, jsonCost - pieceCount);
				jsonCost -= divideSumArr [0];
				int subCount = pieceCount - 1;
				for (int j = 1; j < subCount; j++)
				{
					divideSumArr [j] = UnityEngine.Random.Range (1, jsonCost - (subCount) + j);
					jsonCost -= divideSumArr [j];
				}
				// The last piece takes whatever is left, so the pieces always add up to the
				// original cost.
				divideSumArr [subCount] = jsonCost;
			}
				
			for (int i = 0; i < coinVos.Length; i++)
			{
				int[] costArr = GetCoinCost (coinTable, divideSumArr [i]);
				List<CoinVO> coinVoArr = new List<CoinVO>();
				for (int j = 0; j < costArr.Length; j++)
				{
					CoinVO temp = new CoinVO ();
					// costArr lines up with the coin table, so each piece holds one CoinVO for
					// each table entry, including entries whose Count is 0.
					temp.Cost = coinTable [j].Cost;
					temp.DisappearSpeed = (float)coinTable [j].DisappearSpeed;
					temp.RotateSpeed = (float)coinTable [j].RotateSpeed;
					temp.Count = costArr [j];
					temp.ItemType = coinTable [j].ItemType;
					coinVoArr.Add (temp);
				}

				coinVos [i] = coinVoArr.ToArray ();
			}//end for

			return coinVos;
		}

		/// <summary>
		/// Greedy change-making that takes as many of each coin as fit, starting from the last
		/// table entry and moving back toward the first.
		/// </summary>
		protected int[] GetCoinCost(CoinStruct[] coinJson, int jsonCost)
		{
			int[] counts = new int[coinJson.Length];
			for (int j = 0; j < counts.Length; j++)
			{
				counts [j] = 0;
			}
			int rest = jsonCost;
			// Example with costs 1, 5, 10 and an amount of 27: two 10s leave 7, one 5 leaves 2,
			// and two 1s leave 0.
			for (int k = coinJson.Length - 1; k >= 0; k--)
			{
				// Stops early once the amount is used up, leaving the earlier entries at 0. An
				// amount of 0 returns all zeros.
				int remainder = rest % coinJson [k].Cost;
				if (remainder == 0)
				{
					counts [k] = rest / coinJson [k].Cost;
					return counts;
				}
				counts [k] = rest / coinJson [k].Cost;
				rest = remainder;
			}
			// Reached only if the first entry leaves a remainder too, in which case that remainder
			// is dropped.
			return counts;
		}

		#endregion
	}
}
