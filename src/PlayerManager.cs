/*
 * Singleton front for the one player ship, called the leader. It builds a PlayerVO from the global
 * fire-speed and fire-power data and the selected weapon, spawns or reuses the player prefab, and
 * forwards pause, resume, hurt, die and weapon changes to the Player. LeaderSpawn must run before
 * any other leader call, because those calls use `_leader` directly. Spawned instances are cached
 * by resource path and reactivated on reuse.
 */
namespace jalvoLia {
	using System;
	using System.Collections.Generic;

	using UnityEngine;

	public class PlayerManager : Singleton<PlayerManager> {
		#region 字段
		/// <summary>
		/// Maps a resource path to the instance created from it.
		/// </summary>
		private Dictionary<string, RoleBase> _Dic;

		private Player _leader;
		#endregion 字段

		#region 属性
		public List<ItemBase> ItemsInEffect = new List<ItemBase>();
		#endregion 属性

		#region 方法
		private PlayerManager() {
			this._Dic = new Dictionary<string, RoleBase>();
		}

		/// <summary>
		/// 產生 玩家角色
		/// </summary>
		/// <returns>The spawn.</returns>
		public Player LeaderSpawn() {
			// Init must come before SetShooter, because SetShooter writes into the PlayerVO that
			// Init stores.
			var vo = this.CreatePlayerVO();
			var parent = Singleton<UIViewManager>.Instance.GetLayerTran(Layer.Shoot);
			this._leader = this.Spawn(vo, parent) as Player;
			this._leader.Init(vo, parent);
			this._leader.SetShooter(vo.shooter);
			return this._leader;
		}

		public void LeaderScale() {
			this._leader.ZoomOut();
		}

		public void LeaderRest() {
			// Rebuilds the shooter and weapons from the current global levels.
			// ContinueLeader(false) then re-enables the Player without a shield and restarts the
			// main gun if the Player was disabled.
			var vo = this.CreatePlayerVO();
			this._leader.SetShooter(vo.shooter);
			this._leader.SetWeapon(vo.weapons);
			this.ContinueLeader(false);
		}

		public void SetWeaponsShooting(bool isShoot) {
			// Acts only while the Player component is disabled. The weapon flag is cleared first
			// so a start request is not blocked by an earlier start.
			if (!this._leader.enabled) {
				this._leader.SetShootWeaponState(false);
				this._leader.SetWeaponsSetShooting(isShoot);
			}
		}

		/// <summary>
		/// 玩家死亡
		/// </summary>
		public void LeaderDie() {
			this._leader.Die();
		}

		public void ChangeLeaderWeapon() {
			// CreateWeaponVO uses WeaponID as an index, so this needs WeaponID ≥ 0.
			var vos = this.CreateWeaponVO();
			this._leader.ChangeWeapon(vos);
		}

		/// <summary>
		/// 播放受伤动画
		/// </summary>
		public void LeaderHurt() {
			this._leader.Hurt();
		}

		///<summary>
		/// 改變 玩家 子彈效果
		///</summary>
		public void ChangeLeaderShooter(ShooterType type, bool isEffect = true, bool isRestShoot = true) {
			// Builds a fresh shooter from the current levels with the requested type, stops the
			// main gun, and restarts it only when `isRestShoot` is true.
			var vo = this.CreateShooterVO();
			vo.Type = type;
			this._leader.SetShooter(vo, true);
			this._leader.SetShooting(false);
			if (isRestShoot) {
				this._leader.ResetShoot();
			}
		}

		///<summary>
		/// 取得 leader 子彈的 trans 位置
		///</summary>
		///<returns>The leader.</returns>
		public Transform GetLeader() {
			return this._leader.tran;
		}

		/// <summary>
		/// 暫定 玩家角色
		/// </summary>
		public void PauseLeader(bool isMove = false, bool isUnActiveCollider = false) {
			this._leader.SetShooting(false);
			// Disabling the Player stops its Update input handling unless `isMove` is true.
			this._leader.enabled = isMove;
			this._leader.StopFade();
			this._leader.SetWeaponsSetShooting(false);
			if (isUnActiveCollider) {
				this._leader.SetCollider2DEnable(false);
			}
		}

		/// <summary>
		/// 繼續 玩家角色
		/// </summary>
		/// <param name="protect">If set to <c>true</c> protect.</param>
		public void ContinueLeader(bool protect = true) {
			// Records whether the Player was disabled before enabling it. Only that case restarts
			// firing when no shield is used.
			var isEnable = this._leader.enabled;
			if (!isEnable) {
				this._leader.enabled = true;
			}

			if (protect) {
				this._leader.Protect();
			} else {
				if (!isEnable) {
					this._leader.ResetShoot();
				}
			}
		}

		public void SetLeaderProtectActive(bool isActive) {
		}

		public bool IsLeaderTouch() {
			return this._leader.isTouch;
		}

		/// <summary>
		/// 回傳 角色
		/// </summary>
		/// <returns>The spawn.</returns>
		/// <param name="vo">Vo.</param>
		/// <param name="parent">Parent.</param>
		private RoleBase Spawn(PlayerVO vo, Transform parent) {
			RoleBase role = null;
			if (!this._Dic.ContainsKey(vo.name)) {
				// The first request instantiates the prefab and caches the clone. Later requests
				// reactivate the cached clone instead of creating a new one.
				role = GameObject.Instantiate(Resources.Load<RoleBase>(vo.name));
				this._Dic.Add(vo.name, role);
			} else {
				role = this._Dic[vo.name];
				role.gameObject.SetActive(true);
			}

			return role;
		}

		public void Reset(bool isTouch) {
			this._leader.Reset(isTouch);
		}
		#endregion 方法

		/// <summary>
		/// 產生 玩家VO
		/// </summary>
		/// <returns>The player v.</returns>
		private PlayerVO CreatePlayerVO() {
			var vo = new PlayerVO() {
				name = "GameObject/Player/Player",
				shooter = this.CreateShooterVO(),
			};
			// `weapons` stays null when no weapon is selected; Player.SetWeapon and InitWeapons
			// skip weapons in that case.
			if (GameGlobalData.WeaponID >= 0) {
				vo.weapons = this.CreateWeaponVO();
			}

			return vo;
		}

		/// <summary>
		/// 主角射速曲線表70級
		/// 子彈速度 是1個單位時間 985000--26f
		///  
		/// </summary>
		/// <returns>The shooter v.</returns>
		private ShooterVO CreateShooterVO() {
			var speedStruct = GameGlobalData.GetFireSpeedData();
			var powerStruct = GameGlobalData.GetFirePowerData();
			// The initial FireSpeedMax is always replaced by the banded table below.
			var vo = new ShooterVO {
			FireBulletCount = speedStruct.Count,
			FirePower = GameUtils.UnitToFloat(powerStruct.Power),
			FireSpeedMax = speedStruct.Count >= 70 ? 0.05f : 0.05f,
			};
			// Bands of 20 bullets pick the value. For example, a count of 75 falls under 80 and
			// gets 0.0625; 220 and above get 0.0357.
			if (vo.FireBulletCount < 20) {
				vo.FireSpeedMax = 0.0769f;
			} else if (vo.FireBulletCount < 40) {
				vo.FireSpeedMax = 0.0714f;
			} else if (vo.FireBulletCount < 60) {
				vo.FireSpeedMax = 0.0667f;
			} else if (vo.FireBulletCount < 80) {
				vo.FireSpeedMax = 0.0625f;
			} else if (vo.FireBulletCount < 100) {
				vo.FireSpeedMax = 0.0588f;
			} else if (vo.FireBulletCount < 120) {
				vo.FireSpeedMax = 0.0556f;
			} else if (vo.FireBulletCount < 140) {
				vo.FireSpeedMax = 0.0526f;
			} else if (vo.FireBulletCount < 160) {
				vo.FireSpeedMax = 0.05f;
			} else if (vo.FireBulletCount < 180) {
				vo.FireSpeedMax = 0.0476f;
			} else if (vo.FireBulletCount < 200) {
				vo.FireSpeedMax = 0.0455f;
			} else if (vo.FireBulletCount < 220) {
				vo.FireSpeedMax = 0.04f;
			} else {
				vo.FireSpeedMax = 0.0357f;
			}

			vo.BulletMoveSpeed = 0.35f;
			vo.Type = ShooterType.Change;
			return vo;
		}

		private ShooterVO[] CreateWeaponVO() {
			// Always two entries, one per side-weapon slot.
			ShooterVO[] vos = new ShooterVO[2];
			for (var i = 0; i < vos.Length; ++i) {
				vos[i] = this.CreateWeaponVO(i);
			}

			return vos;
		}

		/// <summary>
		/// 一律要設置 武器 目前只有第四種 是延續 左右偏移
		/// </summary>
		/// <returns>The weapon V.</returns>
		/// <param name="index">Index.</param>
		private ShooterVO CreateWeaponVO(int index) {
			var vo = new ShooterVO();
			vo.Dir = GameUtils.GetDir(index);
			var id = GameGlobalData.WeaponID;
			var weaponStructs = Singleton<GameJson>.Instance.WeaponJson;
			var weaponLevelStructs = Singleton<GameJson>.Instance.WeaponLevelJson;
			var weaponStruct = weaponStructs[id];

			MaxWeaponState maxWeaponState = (MaxWeaponState)GameGlobalData.MaxWeaponState;
			// Max levels apply only in the three listed free states, and only when the temporary
			// weapon is the current one.
			var isMax = (maxWeaponState == MaxWeaponState.Free || maxWeaponState == MaxWeaponState.HasBeenFree || maxWeaponState == MaxWeaponState.HasBeenAdUse) && GameGlobalData.TempWeaponID == GameGlobalData.WeaponID;
			// LevelMax is one-based, so 1 is subtracted. Otherwise levels come from GetWeaponLevel
			// with key `id * 2` and side 0 or 1. The left level drives scale, width and distance;
			// the right level drives power.
			var levelLeftIndex = isMax ? weaponStruct.LevelMax[0] - 1 : GameGlobalData.GetWeaponLevel(id * 2, 0);
			var levelRightIndex = isMax ? weaponStruct.LevelMax[1] - 1 : GameGlobalData.GetWeaponLevel(id * 2, 1);

			var weaponLevelStructLeft = weaponLevelStructs[levelLeftIndex];
			var weaponLevelStructRight = weaponLevelStructs[levelRightIndex];
			// An id matching no case leaves type, power and distance at their defaults.
			switch ((WeaponType)id) {
			case WeaponType.GreenBall:
				vo.Type = ShooterType.GreenBall;
				vo.FireScale = weaponLevelStructLeft.FireScale_1;
				vo.BulletMoveSpeed = weaponStruct.BulletSpeed;
				vo.FirePower = GameUtils.UnitToFloat(weaponLevelStructRight.FirePower_1);
				vo.FireDistance = weaponStruct.FireDistance;
				break;
			case WeaponType.FireBall:
				vo.Type = ShooterType.Angle;
				vo.BulletMoveSpeed = weaponStruct.BulletSpeed;
				vo.FirePower = GameUtils.UnitToFloat(weaponLevelStructRight.FirePower_2);
				vo.FireDistance = weaponLevelStructLeft.FireDistance_2;
				break;
			case WeaponType.Laser:
				vo.Type = ShooterType.Laser;
				vo.FirePower = GameUtils.UnitToFloat(weaponLevelStructRight.FirePower_3);
				vo.FireScale = weaponLevelStructLeft.FireWide_3;
				vo.FireDistance = weaponStruct.FireDistance;
				break;
			case WeaponType.Rocket:
				vo.Type = ShooterType.Follow;
				vo.FirePower = GameUtils.UnitToFloat(weaponLevelStructRight.FirePower_4);
				vo.FireDistance = weaponStruct.FireDistance;
				vo.FireScale = weaponLevelStructLeft.FireScale_4;
				vo.BulletMoveSpeed = weaponStruct.BulletSpeed;
				break;
			case WeaponType.Thunder:
				vo.Type = ShooterType.Thunder;
				vo.FirePower = GameUtils.UnitToFloat(weaponLevelStructRight.FirePower_5);
				vo.FireScale = weaponLevelStructLeft.FireScale_5;
				vo.NetScale = weaponLevelStructLeft.FireNetScale_5;
				vo.FireDistance = weaponStruct.FireDistance;
				vo.BulletMoveSpeed = weaponStruct.BulletSpeed;
				break;
			}

			// Slot 0 gets no offset and slot 1 gets half the fire distance. For example, a
			// distance of 4 gives offsets 0 and 2.
			vo.FireDistanceOffset = vo.FireDistance / 2 * index;
			//间隔发射
			vo.IsInterval = weaponStruct.FireDistanceOffset == 1;
			return vo;
		}

		/// <summary>
		/// 飛機輸出
		/// </summary>
		public double GetOutputFire() {
			// Plain bullet count times power, without the capping applied by the DPS used for
			// level building.
			var speedStruct = GameGlobalData.GetFireSpeedData();
			var powerStruct = GameGlobalData.GetFirePowerData();
			return speedStruct.Count * GameUtils.UnitToFloat(powerStruct.Power);
		}
	}
}
