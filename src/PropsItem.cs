/*
 * Pooled power-up pickup. DropOut places it and pushes it up and to the side, and binds the
 * effect, timeout, pause and continue callbacks for its type. When it hits the floor, a per-frame
 * Wait check shows its shadow once vertical motion stops, then blinks it and hides it. When the
 * player touches it, it hides and runs the bound effect, which starts a six-second close timer
 * that fires the matching timeout. Clean undoes any effect still running for the current type. The
 * ice effect also sets global ice flags and sends notifications.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;

namespace jalvoLia
{
	public class PropsItem : GameItem
	{
		/// <summary>
		/// One sprite per pickup type, indexed by the type value minus one.
		/// </summary>
		public Sprite[] Sprs;

		/// <summary>
		/// The second renderer's transform, used as the shadow and shown by setting its scale.
		/// </summary>
		private Transform _shadow;
		private Timer _timer;
		private bool _isTouchButtom;
		private CoinManager.Type _curType;
		/// <summary>
		/// Bound by DropOut. This runs when the player collects the item.
		/// </summary>
		private Action _onTriggerEnter;
		private Action _onTimeout;
		private Action _onPause;
		private Action _onContinue;
		/// <summary>
		/// Times how long a collected effect lasts and then calls the bound timeout.
		/// </summary>
		private Timer _closeTimer;
		private SnowEffect _snowEff;

		private void Awake()
		{
			AwakeInit();
			// Assumes the object has at least two renderers.
			_shadow = _renderers [1].transform;
		}

		//碰到地板出现
		private void OnCollisionEnter2D(Collision2D other)
		{
			// The flag makes the landing logic run only on the first floor contact after each
			// drop.
			if (!_isTouchButtom && other.gameObject.tag == "WallButtom")
			{
				_isTouchButtom = true;
				// Polls every frame until the item stops falling.
				_timer = Timer.Register (Time.deltaTime, Wait, null, true);
			}
		}
		//与player碰撞，触发道具
		private void OnTriggerEnter2D(Collider2D col)
		{
			// A player who is already dead cannot collect the item.
			if (!GameGlobalData.IsDie)
			{
				SetActive (false);
				_onTriggerEnter();
			}
		}
			
		//外部调用
		public void DropOut(Vector3 pos, CoinManager.Type type)
		{
			SetActive (true);
			_tran.localPosition = pos;
			// The sideways force is chosen at random from the first two entries of the global
			// table.
			_rig2D.AddForce(new Vector2(GameGlobalData.PropsForceXs[UnityEngine.Random.Range(0,2)], 200));

			// Callbacks are rebound only when the type changes, so a repeat drop of the same type
			// keeps the earlier bindings.
			if (_curType != type)
			{
				_curType = type;
				_renderers [0].sprite = Sprs [(int)_curType - 1];

				switch(type)
				{
				case CoinManager.Type.SBullet:
					_onTriggerEnter = OnSBullet;
					_onTimeout = OnTimeoutSBullet;
					_onPause = null;
					_onContinue = null;
					break;
				case CoinManager.Type.Shot:
					_onTriggerEnter = OnShotBullet;
					_onTimeout = OnTimeoutShotBullet;
					_onPause = null;
					_onContinue = null;
					break;
				case CoinManager.Type.Ice:
					_onTriggerEnter = OnIce;
					_onTimeout = OnTimeoutIce;
					_onPause = null;
					_onContinue = null;
					break;
				case CoinManager.Type.Wingman:
					_onTriggerEnter = OnWingman;
					_onTimeout = OnTimeoutWingman;
					_onPause = OnWingmanPause;
					_onContinue = OnWingmanContinue;
					break;
				case CoinManager.Type.Protect:
					_onTriggerEnter = OnProtect;
					_onTimeout = OnTimeoutProtect;
					_onPause = null;
					_onContinue = null;
					break;
				}
			}
		}

		#region GameItem

		/// <summary>
		/// Hiding keeps the object alive: it is made kinematic, stopped, and moved to the shared
		/// hide position.
		/// </summary>
		public override void SetActive(bool isActive)
		{
			if (isActive)
			{
				_isDirty = false;
				_rig2D.isKinematic = false;
				_isTouchButtom = false;
				_renderers[0].color = Color.white;
				SetShadowActive(false);
			}
			else
			{
				// Stops the blink tween so its completion does not hide the item again after
				// reuse.
				_renderers[0].DOKill(false);
				_rig2D.isKinematic = true;
				_rig2D.velocity = Vector3.zero;
				_tran.localPosition = GameGlobalData.GameItemHidePos;
			}
		}

		public override void Clean()
		{
			SetActive(false);
			StopTimeer ();
			// Undoes only the effect that belongs to the current type, and the ice cleanup runs
			// only while the global ice flag is set.
			switch(_curType)
			{
			case CoinManager.Type.Ice:
				if (GameGlobalData.IsIce)
				{
					GameGlobalData.IsIce = false;
					BallManger.Instance.OnIce(false);
					if (_snowEff != null)
					{
						_snowEff.Clean ();
					}

					ApplicationFacade.Instance.SendNotification("BATTLE_SET_ICE", false);
				}
				break;
			case CoinManager.Type.Wingman:
				break;
			case CoinManager.Type.SBullet:
			case CoinManager.Type.Shot:
				PlayerManager.Instance.ChangeLeaderShooter(ShooterType.Change, false, false);
				break;
			case CoinManager.Type.Protect:
				GameGlobalData.IsProtect = false;
				PlayerManager.Instance.SetLeaderProtectActive(false);
				break;
			}
		}

		public override void Pause()
		{
			base.Pause ();
			PauseTimer ();

			// A hidden item is kinematic, so these hooks reach only a collected effect, not one
			// still lying on the floor.
			if (_rig2D.isKinematic && _onPause != null)
				_onPause ();
		}

		public override void Continue()
		{
			base.Continue ();
			ContinueTimer ();

			if (_rig2D.isKinematic && _onContinue != null)
				_onContinue ();
		}

		#endregion

		#region 道具功能

		//超级子弹
		private void OnSBullet()
		{
			// Each effect lasts six seconds, and collecting another item restarts the timer.
			StartTimeer (6f);
			PlayerManager.Instance.ChangeLeaderShooter(ShooterType.Super, true, true);
		}

		private void OnTimeoutSBullet()
		{
			StopTimeer ();
			bool isTouch = PlayerManager.Instance.IsLeaderTouch();
			// The shooter is switched back according to whether the leader is being touched at
			// that moment.
			PlayerManager.Instance.ChangeLeaderShooter(ShooterType.Change, false, isTouch);
		}

		//火之队列
		private void OnShotBullet()
		{
			StartTimeer (6f);
			PlayerManager.Instance.ChangeLeaderShooter(ShooterType.Shot, true, true);
		}

		private void OnTimeoutShotBullet()
		{
			StopTimeer ();
			bool isTouch = PlayerManager.Instance.IsLeaderTouch();
			PlayerManager.Instance.ChangeLeaderShooter(ShooterType.Change, false, isTouch);
		}

		private void OnProtect()
		{
			GameGlobalData.IsProtect = true;
			StartTimeer (6f);
			PlayerManager.Instance.SetLeaderProtectActive (true);
		}

		private void OnTimeoutProtect()
		{
			GameGlobalData.IsProtect = false;
			StopTimeer ();

			PlayerManager.Instance.SetLeaderProtectActive (false);
		}

		//冰冻所有敌人
		private void OnIce()
		{
			// The global flag and the ice notification must be set together, because Clean and the
			// timeout both clear them.
			GameGlobalData.IsIce = true;
			StartTimeer (6f);

			ApplicationFacade.Instance.SendNotification("BATTLE_SET_ICE", true);
			BallManger.Instance.OnIce(true);
			// The snow effect is created once and reused on later pickups.
			if (_snowEff == null)
			{
				_snowEff = new SnowEffect ();
			}
			_snowEff.Spawn (PlayerManager.Instance.GetLeader().transform.localPosition, false);
		}

		private void OnTimeoutIce()
		{
			GameGlobalData.IsIce = false;
			StopTimeer ();

			ApplicationFacade.Instance.SendNotification("BATTLE_SET_ICE", false);
			BallManger.Instance.OnIce(false);
			if (_snowEff != null)
			{
				_snowEff.Clean ();
			}
		}

		//僚机
		private void OnWingman()
		{
			StartTimeer (6f);
		}

		private void OnTimeoutWingman()
		{
			StopTimeer ();
		}

		private void OnWingmanPause()
		{
		}

		private void OnWingmanContinue()
		{
		}

		private void OnWeakenVenom()
		{

		}

		private void OnTimeoutWeakenVenom()
		{

		}

		#endregion

		#region 道具表现和计时器

		private void Wait()
		{
			// Waits until vertical speed is exactly zero before treating the item as landed.
			if (_rig2D.velocity.y == 0)
			{
				_timer.Cancel ();
				SetShadowActive (true);
				// After 3 seconds, the item blinks between full and 0.1 alpha for 9 half-second
				// loops, ending faded, and then hides.
				_renderers[0].DOFade(0.1f, 0.5f).SetDelay(3).SetEase(Ease.Linear).SetLoops(9, LoopType.Yoyo).OnComplete(()=>
					{
						SetActive(false);
						SetShadowActive(false);
					});
			}
		}

		private void StartTimeer(float time)
		{
			// Any previous close timer is cancelled so that only one timeout is ever pending.
			if (_closeTimer != null)
				_closeTimer.Cancel ();
			
			_closeTimer = Timer.Register (time, _onTimeout);
		}

		private void StopTimeer()
		{
			if (_closeTimer != null)
				_closeTimer.Cancel ();
			
			_isDirty = true;
		}

		private void PauseTimer()
		{
			// Only a timer that has not been cancelled is paused.
			if (_closeTimer != null && !_closeTimer.isCancelled)
			{
				Debug.Log ("Pause");
				_closeTimer.Pause ();
			}
		}

		private void ContinueTimer()
		{
			// Only a paused timer is resumed.
			if (_closeTimer != null && _closeTimer.isPaused)
			{
				Debug.Log ("ContinueTimer");
				_closeTimer.Resume ();
			}
		}

		/// <summary>
		/// The shadow is hidden by scaling it to zero rather than by disabling it.
		/// </summary>
		private void SetShadowActive(bool isActive)
		{
			if (isActive) {
				_shadow.localScale = GameGlobalData.PropsShadowScale;
			} else {
				_shadow.localScale = Vector3.zero;
			}
		}
			
		#endregion
	}
}
