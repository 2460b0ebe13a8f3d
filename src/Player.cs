/*
 * Drives the player ship. Each frame, Update reads the primary pointer. A press restores normal
 * time, starts the main gun and the side weapons, and anchors the drag. Holding moves the ship by
 * the pointer's frame-to-frame offset, clamped to the play area. Release drops time to one tenth
 * speed and stops only the main gun. Movement eases toward a target at a speed scaled by every
 * active slow-down factor. The main gun fires from a coroutine at the shooter's interval. Two side
 * weapons are loaded from resources when a weapon id is set; otherwise the default weapon objects
 * are shown. Init must run before SetShooter, because SetShooter writes into the stored PlayerVO.
 */
namespace jalvoLia {
	using System.Collections;
	using System.Collections.Generic;

	using DG.Tweening;

	using UnityEngine;
	using UnityEngine.UI;
	public class Player : RoleBase {
		#region 字段
		/// <summary>
		/// 僅用來 觸發
		/// </summary>
		const string DIE = "PlayerDie";

		const string IDEL = "PlayerIdel";

		/// <summary>
		/// Upper vertical limit of the ship; BORDER_Y_BOTTOM is applied as -10 for the lower limit.
		/// </summary>
		private const float BORDER_Y = 8.5f;

		private const float BORDER_Y_BOTTOM = 10f;

		/// <summary>
		/// 飛彈左右邊界
		/// </summary>
		private static float BORDER_X;

		/// <summary>
		/// 子弹位置偏移形成斜弹
		/// </summary>
		public Transform[] shooterOtherPosArry;

		public GameObject[] objDefaultWeapon;

		/// <summary>
		/// 飛機顛頭
		/// </summary>
		public Transform TranHead;

		/// <summary>
		/// 保護罩
		/// </summary>
		public SpriteRenderer Shield;

		/// <summary>
		/// 點觸處理 要特別考慮 螢幕比例不同時的情況
		/// </summary>
		private Vector3 _touchPrePos;

		/// <summary>
		/// `_touchPrePos` holds the latest world-space pointer point. `_pressPrePos` holds the
		/// point from the previous frame, and the movement delta is measured between the two.
		/// </summary>
		private Vector3 _touchCurPos;

		public Animator Anim;

		/// <summary>
		/// 近日子節 用來停頓射擊的 coroutine 下来 等於 射點速度 1F 一發
		/// </summary>
		private WaitForSeconds _waitForSeconds;

		private Camera _camera;

		private Collider2D _collider2D;

		private Vector3 _pressPrePos;

		/// <summary>
		/// Gets a value indicating whether this <see cref="Player"/> is touch.
		/// </summary>
		/// <value><c>true</c> if is touch; otherwise, <c>false</c>.</value>
		private bool _isTouch;

		/// <summary>
		/// Current movement speed, eased each frame toward NORMAL_APPROACH_SPEED times every factor
		/// in `_approachSpeedFactor`.
		/// </summary>
		private float _approachSpeed = NORMAL_APPROACH_SPEED;

		/// <summary>
		/// 水母 屬性用
		/// </summary>
		private Dictionary<string, float> _approachSpeedFactor = new Dictionary<string, float>();

		private PlayerVO _playerVO;

		private Weapon[] _weapons;

		/// <summary>
		/// 同時間最多 放兩支副武器 讓程式寫起來比較方便 目前沒有 用到三支副武器的
		/// </summary>
		private const int WEAPON_COUNT = 2;

		/// <summary>
		/// Blocks SetWeaponsSetShooting(true) from restarting weapons that are already firing.
		/// Hurt, Protect and SetShootWeaponState clear it.
		/// </summary>
		private bool _isShootWeapon;

		private Vector3 _approachPos;

		/// <summary>
		/// True when GameGlobalData.WeaponID is negative; in that case the default weapon objects
		/// are used and `_weapons` stays empty.
		/// </summary>
		private bool _hasDefault;

		public Transform CoinBulletCoin;

		/// <summary>
		/// Normalizes the approach speed.
		/// </summary>
		private const float NORMAL_APPROACH_SPEED = 60f;
		#endregion 字段

		public bool isTouch {
			get { return this._isTouch; }
		}

		#region 方法
		private void Awake() {
			this.InitAwake();
			this._camera = Singleton<UIViewManager>.Instance.mainCamera;
			this._collider2D = this.GetComponent<Collider2D>();
			this._isTouch = false;
			this._isShootWeapon = false;
			this._weapons = new Weapon[WEAPON_COUNT];
		}

		private void Update() {
			// While paused, input and the speed easing below are both skipped.
			if (GameGlobalData.IsGamePause || GameGlobalData.GameState == GameState.Pause) {
				return;
			}

			// The press point becomes the drag anchor, and `_approachPos` starts from the ship's
			// current position. As a result, the first hold frame moves the ship by the finger's
			// offset, not to the finger itself.
			if (Input.GetMouseButtonDown(0)) {
				ApplicationFacade.Instance.SendNotification("BATTLE_MARK", false);
				this._approachPos = this.tran.localPosition;
				Time.timeScale = 1;
				this._touchPrePos = this.GetTouchPrePos(Input.mousePosition);
				this._pressPrePos = this._touchPrePos;
				// Guards so that repeated presses while touching do not start a second firing
				// loop.
				if (!this._isTouch) {
					this._isTouch = true;
					this.SetShooting(this._isTouch);
					this.SetWeaponsSetShooting(true);
				}
			} else if (Input.GetMouseButtonUp(0)) {
				ApplicationFacade.Instance.SendNotification("BATTLE_MARK", true);
				// Release slows the whole game to one tenth speed. The side weapons are not
				// stopped here.
				Time.timeScale = 0.1f;
				this._isTouch = false;
				this.SetShooting(this._isTouch);
			} else if (Input.GetMouseButton(0)) {
				// GetTouchCurPos also overwrites `_touchPrePos`. Copying it into `_pressPrePos`
				// afterward makes the next frame's delta incremental. For example, with a target
				// of (0,0), a finger moving from (1,1) to (1.5,1) gives a target of (0.5,0).
				this._approachPos = this.GetTouchCurPos(Input.mousePosition);
				this.ApproachPos(this._approachPos, this._approachSpeed);
				this._pressPrePos = this._touchPrePos;
				GameGlobalData.TouchPos = this._pressPrePos;
			}

			var normalApproachSpeed = Player.NORMAL_APPROACH_SPEED;
			// Factors multiply together. For example, 0.1 and 0.5 give 60 × 0.05 = 3.
			foreach (var kv in this._approachSpeedFactor) {
				normalApproachSpeed *= kv.Value;
			}

			// Eases with t = deltaTime × 7, about 0.12 per frame at 60 fps, so speed recovers over
			// several frames after a slow-down is removed.
			this._approachSpeed = Mathf.Lerp(this._approachSpeed, normalApproachSpeed, Time.deltaTime * 7f);
		}

		protected virtual void ApproachPos(Vector3 pos, float speed) {
			// Vector3.Lerp clamps t to 1. At the normal speed of 60 and 60 fps, t is 1 and the
			// ship reaches the target every frame; slow-down factors make it lag behind.
			this._tran.localPosition = Vector3.Lerp(this._tran.localPosition, pos, speed * Time.deltaTime);
		}

		public override void Init(PlayerVO vo, Transform parent) {
			base.Init(vo, parent);
			BORDER_X = UIViewManager.ScreenHalfWidth;
			this.InitWeapons(vo);
			this._playerVO = vo;
			this._tran.localPosition = GameGlobalData.Player_InitPos;
			this.ShowCoinBulletCoin(false);
		}

		public override void SetShooter(ShooterVO vo, bool isChange = false) {
			base.SetShooter(vo, isChange);
			this._playerVO.shooter = vo;
			// The firing coroutine waits this long between shots. The wait object is cached here
			// and rebuilt whenever the shooter changes.
			this._waitForSeconds = new WaitForSeconds(this._shooter.distance);
		}

		/// <summary>
		/// Does nothing when no weapon is selected. Otherwise `vo` must hold at least WEAPON_COUNT
		/// entries.
		/// </summary>
		public void SetWeapon(ShooterVO[] vo, bool isChange = false) {
			if (GameGlobalData.WeaponID < 0) {
				return;
			}

			this._playerVO.weapons = vo;
			for (var i = 0; i < WEAPON_COUNT; ++i) {
				this._weapons[i].SetShooter(vo[i]);
			}
		}

		public void ResetShoot() {
			// Re-anchors the drag at the recorded click start and restarts the main gun, which
			// only starts while the game state is Gaming.
			this._touchPrePos = this.GetTouchPrePos(GameGlobalData.ClickStartPos);
			this.SetShooting(true);
		}

		public void SetShootWeaponState(bool state) {
			this._isShootWeapon = state;
		}

		public void SetWeaponsSetShooting(bool isShoot) {
			if (this._hasDefault) {
				return;
			}

			// Starting happens once, until `_isShootWeapon` is cleared. Stopping is always passed
			// to both weapons.
			if (isShoot) {
				if (!this._isShootWeapon) {
					this._isShootWeapon = true;
					for (var i = 0; i < WEAPON_COUNT; ++i) {
						this._weapons[i].SetShooting(true);
					}
				}
			} else {
				for (var i = 0; i < WEAPON_COUNT; ++i) {
					this._weapons[i].SetShooting(false);
				}
			}
		}

		public void InitWeapons(PlayerVO vo) {
			this._hasDefault = GameGlobalData.WeaponID < 0;
			var weaponLen = this.objDefaultWeapon.Length;
			for (var i = 0; i < weaponLen; ++i) {
				this.objDefaultWeapon[i].SetActive(this._hasDefault);
			}

			if (!this._hasDefault) {
				// Both slots load the same prefab. Each gets its own index and offset transform,
				// so `shooterOtherPosArry` and `vo.weapons` need at least two entries.
				var str = string.Format("GameObject/Player/Weapon_{0}", GameGlobalData.WeaponID + 1);
				for (var i = 0; i < WEAPON_COUNT; ++i) {
					this._weapons[i] = Singleton<ResLoadManager>.Instance.ResLoad<Weapon>(str, false);
					this._weapons[i].Init(i, vo, this.shooterOtherPosArry[i]);
					this._weapons[i].SetShooter(vo.weapons[i]);
				}
			}
		}

		public void ChangeWeapon(ShooterVO[] vos) {
			// When no weapon id is set, it records that and returns without touching the existing
			// objects. Otherwise the old weapon objects are destroyed before InitWeapons loads new
			// ones.
			this._hasDefault = GameGlobalData.WeaponID < 0;
			if (this._hasDefault) {
				return;
			}

			this._playerVO.weapons = vos;
			var weaponsLen = this._weapons.Length;
			for (var i = 0; i < weaponsLen; ++i) {
				if (this._weapons[i] != null) {
					Destroy(this._weapons[i].gameObject);
				}
			}

			this.InitWeapons(this._playerVO);
		}

		private Vector3 GetTouchPrePos(Vector3 pos, bool isWorld = true) {
			var vec2 = isWorld ? this._camera.ScreenToWorldPoint(pos) : pos;
			// Clamps to X in ±BORDER_X and Y between -10 and 8.5.
			var X = Mathf.Clamp(vec2.x, -BORDER_X, BORDER_X);
			var Y = Mathf.Clamp(vec2.y, -BORDER_Y_BOTTOM, BORDER_Y);

			return new Vector3(X, Y);
		}

		private Vector3 GetTouchCurPos(Vector3 pos, bool isWorld = true) {
			this._touchPrePos = isWorld ? this._camera.ScreenToWorldPoint(pos) : pos;
			// The target is the previous target plus the pointer's movement since the last frame,
			// clamped to the same area as GetTouchPrePos.
			var vec2 = this._approachPos + (this._touchPrePos - this._pressPrePos);
			var X = Mathf.Clamp(vec2.x, -BORDER_X, BORDER_X);
			var Y = Mathf.Clamp(vec2.y, -BORDER_Y_BOTTOM, BORDER_Y);
			return new Vector3(X, Y);
		}

		/// <summary>
		/// 播放被攻撃 動畫
		/// </summary>
		public void Hurt() {
			this._isShootWeapon = false;
			// Clearing `_isTouch` makes the next press go through the start branch in Update
			// again. Six yoyo loops of 0.5 s tint the renderer red for 3 s and end back at its
			// original color.
			this._isTouch = false;
			this._renderers[4].DOColor(Color.red, 0.5f).SetAutoKill().SetLoops(6, LoopType.Yoyo);
		}

		/// <summary>
		/// 玩家 被攻撃復活
		/// </summary>
		public void Protect() {
			this._isShootWeapon = false;
			// IsHurt stays true until the shield finishes 20 yoyo loops of 0.2 s (4 s). An even
			// loop count ends the fade at its starting alpha.
			GameGlobalData.IsHurt = true;
			this._renderers[4].color = Color.white;
			this._renderers[4].DOKill();
			this.Shield.DOFade(1, 0.2f).SetAutoKill().SetLoops(20, LoopType.Yoyo).OnComplete(() => GameGlobalData.IsHurt = false);
		}

		public void ZoomOut() {
			// The animator is disabled before the scale tween; Die and Reset re-enable it.
			this.Anim.enabled = false;
			this._tran.DOScale(Vector3.one, 0.5f).SetAutoKill();
		}

		public void Die() {
			this.Anim.enabled = true;
			this.Anim.Play(Player.DIE);
		}

		/// <summary>
		/// 自動發射子彈
		/// </summary>
		/// <param name="isPlay">If set to <c>true</c> is play.</param>
		public override void SetShooting(bool isPlay) {
			// Starts the firing coroutine only while the game state is Gaming. Stopping calls
			// StopAllCoroutines, which ends every coroutine on this component, not only firing.
			if (isPlay) {
				if (GameGlobalData.GameState == GameState.Gaming) {
					this.objFire.SetActive(true);
					this.StartCoroutine(this.ShootCoroutines());
				}
			} else {
				this.objFire.SetActive(false);
				this.StopAllCoroutines();
			}
		}

		public void Reset(bool isTouch) {
			this._tran.localPosition = GameGlobalData.Player_InitPos;
			this._touchPrePos = Vector3.zero;
			// Disables the component so Update stops reading input until it is enabled again. The
			// speed and slow-down factors return to their normal state.
			this.enabled = false;
			this._isTouch = isTouch;
			this._collider2D.enabled = true;
			this.objFire.SetActive(false);
			this._approachSpeed = NORMAL_APPROACH_SPEED;
			this._approachSpeedFactor.Clear();
			this.Anim.enabled = true;
			this.Anim.Play(Player.IDEL);
		}

		/// <summary>
		/// 復活結束需停止閃爍 2 個圖片
		/// </summary>
		public void StopFade() {
			// Resets renderer 0 and hides the shield by setting its alpha to zero.
			this._renderers[0].DOKill();
			this._renderers[0].color = Color.white;
			this.Shield.DOKill();
			this.Shield.color = new Color(1, 1, 1, 0);
		}

		public void SetCollider2DEnable(bool enable) {
			this._collider2D.enabled = enable;
		}

		IEnumerator ShootCoroutines() {
			// Fires at once, then waits the cached interval before each next shot.
			while (true) {
				this._shooter.Fire();
				yield return this._waitForSeconds;
			}
		}

		public void SlowDown(string key, float rating = 0.1f) {
			// Adds the factor, or overwrites it if the key already exists. The speed change itself
			// is eased in by Update.
			if (!this._approachSpeedFactor.ContainsKey(key)) {
				this._approachSpeedFactor.Add(key, rating);
			}

			this._approachSpeedFactor[key] = rating;
		}

		public void RecoverSpeed(string key) {
			// Removing a key that is absent does nothing; the speed eases back through Update.
			this._approachSpeedFactor.Remove(key);
		}

		public void ShowCoinBulletCoin(bool isshow) {
			this.CoinBulletCoin.gameObject.SetActive(isshow);
		}
		#endregion 方法
	}
}
