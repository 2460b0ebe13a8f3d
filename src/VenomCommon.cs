/*
 * Drives bouncing enemy balls and their healer variant. Each ball moves by a velocity vector every
 * frame and reflects off walls and obstacles. It loses hit points when bullets enter its trigger.
 * At zero it either asks BallManger to divide it or finishes off, counting progress, spawning
 * coins and rolling item drops. Spawn and Divide both run InitState, which restores position,
 * scale, speed, hit points, text and colour before movement. _isSlow, _slowDownSpeed and _slowTime
 * are shared by Moving, Slowing and SetMoveSpeed, so turning during a slowdown keeps the unslowed
 * velocity. VenomHealer links to damaged balls its scanner reports and periodically restores part
 * of their maximum hit points.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using PureMVC.Interfaces;
using System.Collections.Generic;

namespace jalvoLia
{
    public class VenomCommon : BarrierBase
    {
        public ParticleSystemWidget particleSystemWidget;
        public SpriteRenderer[] sprRenderers;
        public SpriteRenderer sprQuan;
        public SpriteRenderer sprQuan_1;
        public SpriteRenderer sprQuan_2;
        public Transform RotateQiu;
        public ParticleSystemWidget HealParticlePrefab;

        /// <summary>
        /// Serves both as the slowdown multiplier and as the duration in seconds of the animated
        /// expand scale tween.
        /// </summary>
        protected const float SLOW_SPEED = 0.3f;
        protected const float NORMAL_SPEED = 1f;

        /// <summary>
        /// Velocity without the slowdown factor; SetSlowSpeed rescales it by _slowDownSpeed each
        /// slowed frame.
        /// </summary>
        protected Vector3 _originMoveSpeed;
        /// <summary>
        /// Velocity in local units per second that Moving applies, already multiplied by the
        /// slowdown factor.
        /// </summary>
        protected Vector3 _curMoveSpeed;
        /// <summary>
        /// Base speed pointing straight up, (0, MoveSpeed); every ChangeDirection overload rotates
        /// this vector rather than the current one.
        /// </summary>
        protected Vector2 _moveSpeed;
        protected float _slowDownSpeed;
        protected float _slowTime;
        protected TextMeshPro _textMesh;
        /// <summary>
        /// Hit-zoom tween kept alive so HurtZoom can restart it; expand and death kill it.
        /// </summary>
        protected Tween _tweem;
        /// <summary>
        /// Target scale of the hit zoom: x and y grow by 1 + HitEffect, z is kept, so scale 2 with
        /// HitEffect 0.1 gives (2.2, 2.2, 2).
        /// </summary>
        protected Vector3 _hitEffectZoom;
        protected bool _isSlow;

        protected Color _colorCache = Color.white;
        protected ParticleSystemWidget _healParticle;
        /// <summary>
        /// Item drop chance in 0..1, from the level's percentage for this DivideCount.
        /// </summary>
        protected float _createItemLevelFactor;
        /// <summary>
        /// Lets the top wall bounce the ball once; set by Divide and green-ball hits, cleared on
        /// that bounce or at the bottom wall.
        /// </summary>
        protected bool _isTop;
        /// <summary>
        /// Throttles coin-bullet coin spawns; Update counts it down except while paused.
        /// </summary>
        protected float _coinBulletCreateCoinTimer;
        protected bool _isPaused;
        protected bool _isExpandAnim;
        protected EffectBehaviour _effObj;
        /// <summary>
        /// Items can drop only from balls whose DivideCount is above this value.
        /// </summary>
        protected int _createItemLevelLimit = 2;
        protected float _coinBulletCreateCoinPeriod = 0.1f;

        /// <summary>
        /// Vibration length per DivideCount, read at index DivideCount - 1.
        /// </summary>
        static int[] vibrateDurations = new int[] { 15, 15, 15, 15, 400 };
        /// <summary>
        /// Set by ShowVibrator: slot 0 for DivideCount up to 4, slot 1 for DivideCount 5.
        /// </summary>
        static int[] vibratedFlags = new int[2];

        /// <summary>
        /// Computed fresh from current hit points rather than from the cached colour; healer lines
        /// and heal particles use it every frame.
        /// </summary>
        public Color GetCurrentColor
        {
            get
            {
                return GetBallColor(_hitCount);
            }
        }

        /// <summary>
        /// True when current hit points are at or above the maximum; healers drop such targets.
        /// </summary>
        public bool GetIsFullHitCount
        {
            get
            {
                return _hitCount >= _ballVO.HitCount;
            }
        }

        public bool GetIsDie
        {
            get
            {
                return _isDie;
            }
        }

        /// <summary>
        /// Creates the heal particle as a child on first access; InitState touches it, so it exists
        /// after the first spawn.
        /// </summary>
        public ParticleSystemWidget GetHealParticle
        {
            get
            {
                if (_healParticle == null)
                {
                    _healParticle = Instantiate(HealParticlePrefab, transform);
                }
                return _healParticle;
            }
        }

        public Vector2 GetInitMoveSpeed
        {
            get
            {
                return _moveSpeed;
            }
        }

        protected virtual void Awake()
        {
            AwakeInit();
            _textMesh = GetComponentInChildren<TextMeshPro>();
            // Every instance listens, so picking the expand item rescales all live balls at once.
            ItemExpandVenom.EventOnGetExpandVenomItem.AddListener(OnExpand);
        }

        protected virtual void OnExpand()
        {
            SetScale(true);
        }

        /// <summary>
        /// Any running hit-zoom tween is completed and dropped first, so the new scale does not
        /// start from a mid-zoom size. The target is Scale × ExpandVenomScaleFactor, e.g. 1.5 × 1.2
        /// = 1.8. In animated mode _isExpandAnim blocks HurtZoom until the 0.3 s tween ends.
        /// </summary>
        protected virtual void SetScale(bool isAnim = false)
        {
            if (_tweem != null)
            {
                if (!_tweem.IsComplete())
                {
                    _tweem.Kill(true);
                }
                _tweem = null;
            }
            _isExpandAnim = isAnim;
            if (!isAnim)
            {
                Vector3 scale = Vector3.one * _ballVO.Scale * GameGlobalData.ExpandVenomScaleFactor;
                _tran.localScale = scale;
                var factor = 1 + _ballVO.HitEffect;
                _hitEffectZoom = new Vector3(scale.x * factor, scale.y * factor, scale.z);
            }
            else
            {
                Vector3 scale = Vector3.one * _ballVO.Scale * GameGlobalData.ExpandVenomScaleFactor;
                _tran.DOScale(scale, SLOW_SPEED).OnComplete(() =>
                {
                    _isExpandAnim = false;
                });
                var factor = 1 + _ballVO.HitEffect;
                _hitEffectZoom = new Vector3(scale.x * factor, scale.y * factor, scale.z);
            }
        }

        /// <summary>
        /// Movement runs only while alive and hittable, but the bounds reset and coin timer run
        /// regardless.
        /// </summary>
        protected virtual void Update()
        {
            if (!_isDie && _isCanHit)
            {
                Moving();
            }
            UpdateHealParticle();
            // Anything outside x in [-7, 7] or y in [-12, 13] is put back at the barrier start
            // position with a fresh random angle.
            if (_tran.localPosition.x < -7f || _tran.localPosition.x > 7f || _tran.localPosition.y < -12f || _tran.localPosition.y > 13f)
            {
                _tran.localPosition = GameGlobalData.BarrierInitPos;
                ChangeDirection(GameGlobalData.BarrierBackAngleMin, GameGlobalData.BarrierBackAngleMax);
            }
            if (_coinBulletCreateCoinTimer > 0 && !_isPaused)
            {
                _coinBulletCreateCoinTimer -= Time.deltaTime;
            }
        }

        protected virtual void UpdateHealParticle()
        {
            if (_healParticle != null)
            {
                _healParticle.SetColor(GetCurrentColor);
            }
        }

        /// <summary>
        /// Obstacles mirror the velocity about the contact normal. The top wall reflects only while
        /// _isTop is set, and side walls always reflect.
        /// </summary>
        protected virtual void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.GetComponent<VenomObstacle>() != null)
            {
                ChangeDirection(other.contacts[0].normal);
            }
            if (other.gameObject.CompareTag(TAG_WALLTOP) && _isTop)
            {
                ChangeDirection(other.contacts[0]);
                _isTop = false;
            }
            if (other.gameObject.CompareTag(TAG_WALLLEFT) || other.gameObject.CompareTag(TAG_WALLRIGHT))
            {
                ChangeDirection(other.contacts[0]);
            }
            // The bottom wall does not bounce: the ball is moved to y 10.2 with x clamped two
            // units inside the screen, e.g. half width 5 gives x in [-3, 3]. The sign of the new
            // angle range depends on which half it is in.
            if (other.gameObject.CompareTag(TAG_WALLBUTTOM))
            {
                _isTop = false;
                float x = Mathf.Clamp(_tran.localPosition.x, -UIViewManager.ScreenHalfWidth + 2, UIViewManager.ScreenHalfWidth - 2);
                _ballVO.InitPos = new Vector2(x, 10.2f);
                _tran.localPosition = _ballVO.InitPos;
                if (_tran.localPosition.x <= 0)
                {
                    ChangeDirection(-GameGlobalData.BarrierBackAngleMax, -GameGlobalData.BarrierBackAngleMin);
                }
                else
                {
                    ChangeDirection(GameGlobalData.BarrierBackAngleMin, GameGlobalData.BarrierBackAngleMax);
                }
            }
        }

        /// <summary>
        /// Touching the player fails the game once, guarded by the global die, hurt and state
        /// checks. Any other trigger is treated as a possible bullet and applies damage at its
        /// stayPos unless marked dirty.
        /// </summary>
        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            if (col.gameObject.CompareTag(TAG_PLAYER))
            {
                if (!GameGlobalData.IsDie && !GameGlobalData.IsHurt && GameGlobalData.GameState == GameState.Gaming)
                {
                    GameGlobalData.IsDie = true;
                    Singleton<SdkUtils>.Instance.Shake(GameGlobalData.ShakeFlag);
                    ApplicationFacade.Instance.SendNotification("GAME_FAIL");
                }
            }
            else
            {
                var bullet = col.GetComponent<Bullet>();
                if (bullet != null && !bullet.isDirty)
                {
                    bullet.PlaySound();
                    Hitting(bullet.stayPos, bullet);
                }
            }
        }

        /// <summary>
        /// Adds the integer part of the parent's local z to every renderer's sorting order. Balls
        /// under different parents therefore draw in layers, and each call adds to the previous
        /// offset.
        /// </summary>
        public override void SetParent(Transform parent)
        {
            base.SetParent(parent);
            int offsetZ = (int)parent.localPosition.z;
            for (int i = 0; i < sprRenderers.Length; i++)
            {
                var spr = sprRenderers[i];
                spr.sortingOrder += offsetZ;
            }
            sprQuan.sortingOrder += offsetZ;
            // sprQuan_2 is only touched when sprQuan_1 exists, so the two are expected as a pair.
            if(sprQuan_1!=null)
            {
                sprQuan_1.sortingOrder += offsetZ;
                sprQuan_2.sortingOrder += offsetZ;
            }
            _textMesh.sortingOrder += offsetZ;
            particleSystemWidget.SetOrderInLayer(offsetZ);
        }

        /// <summary>
        /// Hits stay off until Showing reaches Falling, which enables them and picks the first
        /// direction.
        /// </summary>
        public override void Spawn(BallVO ballVO)
        {
            InitState(ballVO);
            _isCanHit = false;
            _isPaused = false;
            _coinBulletCreateCoinTimer = 0;
            GameGlobalData.ShowValue += _ballVO.ShowValue;
            SetRotate();
            Showing();
        }

        /// <summary>
        /// Rotations loop forever, even-indexed renderers clockwise opposite to odd ones. One turn
        /// takes 2 × DivideCount seconds, e.g. 6 s for DivideCount 3.
        /// </summary>
        protected virtual void SetRotate()
        {
            float time = 2 * _ballVO.DivideCount;
            for (int i = 0; i < sprRenderers.Length; i++)
            {
                sprRenderers[i].DOKill(false);
                sprRenderers[i].transform.DORotate(sprRenderers[i].transform.rotation.eulerAngles + new Vector3(0, 0, i % 2 == 0 ? 360 : -360), time, RotateMode.FastBeyond360).SetLoops(-1);
            }
            RotateQiu.DOKill(false);
            RotateQiu.transform.DORotate(RotateQiu.transform.rotation.eulerAngles + new Vector3(0, 0, 360), time, RotateMode.FastBeyond360).SetLoops(-1);
        }

        /// <summary>
        /// Order matters: base sets _ballVO, which position, scale and speed read. Hit points are
        /// set before SetText and SetSprite display them.
        /// </summary>
        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);
            _isTop = false;
            _isDie = false;
            _tran.localPosition = _ballVO.InitPos;
            SetScale();
            _moveSpeed = new Vector2(0, _ballVO.MoveSpeed);
            _slowDownSpeed = NORMAL_SPEED;
            _isSlow = false;
            _slowTime = 0;
            // Floored so the displayed count and the full-health comparison work on whole numbers.
            _hitCount = Mathf.Floor(_ballVO.HitCount);
            SetText();
            SetSprite();
            // The level table stores percentages per DivideCount, e.g. 25 becomes 0.25.
            _createItemLevelFactor = Singleton<GameJson>.Instance.LevelJson[GameGlobalData.CurLevel].ItemsDropChance[_ballVO.DivideCount - 1] / 100f;
            // Stops any heal effect left over from this object's previous life.
            GetHealParticle.Stop();
        }

        protected override void Showing()
        {
            base.Showing();
            Falling();
        }

        protected override void Falling()
        {
            base.Falling();
            _isCanHit = true;
            ChangeDirection(GameGlobalData.BarrierInitAngleMin, GameGlobalData.BarrierInitAngleMax);
        }

        /// <summary>
        /// A slowdown lasts 2 s. Meanwhile the factor eases from 0.3 to 1 over the first third of a
        /// second, e.g. at 0.1 s it is 0.3 + 0.7 × 0.3 = 0.51. A zero factor is left at zero until
        /// the 2 s end.
        /// </summary>
        protected override void Moving()
        {
            if (_isSlow)
            {
                _slowTime += Time.deltaTime;
                if (_slowTime >= 2)
                {
                    _isSlow = false;
                    _slowTime = 0;
                    _slowDownSpeed = NORMAL_SPEED;
                }
                else
                {
                    if (_slowDownSpeed != 0)
                    {
                        _slowDownSpeed = Mathf.Lerp(SLOW_SPEED, NORMAL_SPEED, _slowTime * 3);
                    }
                }
                SetSlowSpeed();
            }
            // Displacement is velocity × frame time × both global venom speed factors.
            SetMovingPos(_curMoveSpeed * Time.deltaTime * GameGlobalData.WeakenVenomSpeedFactor * GameGlobalData.EnhanceVenomSpeedFactor);
        }

        protected virtual void SetMovingPos(Vector3 pos)
        {
            _tran.localPosition += pos;
        }

        protected override void Dying()
        {
            base.Dying();
        }

        protected override void Destroying()
        {
            base.Dying();
        }

        /// <summary>
        /// Reuses this object for a child ball: full InitState, one allowed top bounce, and an
        /// angle range mirrored by the VO's Dir sign. Hits are enabled immediately.
        /// </summary>
        public override void Divide(BallVO vo)
        {
            InitState(vo);
            _isTop = true;
            if (_ballVO.Dir >= 0)
            {
                ChangeDirection(GameGlobalData.BarrierDivideAngleMin, GameGlobalData.BarrierDivideAngleMax);
            }
            else
            {
                ChangeDirection(-GameGlobalData.BarrierDivideAngleMax, -GameGlobalData.BarrierDivideAngleMin);
            }
            SetRotate();
            _isCanHit = true;
        }

        /// <summary>
        /// Uses a zero hit position; HitEff still places the effect there unless the bullet type
        /// overrides it.
        /// </summary>
        public void Hitting(Bullet bullet)
        {
            Hitting(Vector2.zero, bullet);
        }

        /// <summary>
        /// Damage is atk × EnhanceBulletDamageFactor. At zero or below the ball dies; otherwise
        /// display, zoom and coin feedback refresh. HitEff runs in both cases, so bullet logic and
        /// the death explosion still happen.
        /// </summary>
        protected override void Hitting(Vector2 pos, Bullet bullet)
        {
            if (!_isDie && !GameGlobalData.IsDie)
            {
                _hitCount -= bullet.atk * GameGlobalData.EnhanceBulletDamageFactor;
                if (!_isDie && _hitCount <= 0)
                {
                    ProcessDie();
                }
                else if (_hitCount > 0)
                {
                    SetText();
                    SetSprite();
                    HurtZoom();
                    HitCoin();
                }
                HitEff(bullet, pos);
            }
        }

        /// <summary>
        /// DivideCount and HasItem are captured locally because HasItem is cleared on the VO before
        /// it is handed to BallManger. The local copy still decides the guaranteed drop.
        /// </summary>
        protected virtual void ProcessDie()
        {
            _isDie = true;
            
            if(_effObj!=null)
            {
                _effObj.Clean();
            }

            int divideCount = _ballVO.DivideCount;
            int hasItem = _ballVO.HasItem;
            if (hasItem == 1)
            {
                _ballVO.HasItem = 0;
            }
            // DivideCount 1 is the final stage: it counts a kill, lowers ShowValue and moves
            // CurBallOffsetZ down by 2 within [0, 300].
            if (divideCount != 1)
            {
                StartDivide();
            }
            else
            {
                GameGlobalData.HitCount++;
                GameGlobalData.ShowValue -= 1;
                GameGlobalData.CurBallOffsetZ = Mathf.Clamp(GameGlobalData.CurBallOffsetZ - 2, 0, 300);

                // Only balls with ChildFlag 0 award a floating coin, worth index × level value.
                if (_ballVO.ChildFlag == 0)
                {
                    int index = Singleton<CoinDataHandle>.Instance.GetCoinIndex();
                    int value = Singleton<CoinDataHandle>.Instance.GetCoinLevelValue();
                    Singleton<CoinManager>.Instance.SpawnFloatCoin(index * value,index, _tran.localPosition);
                }
                ApplicationFacade.Instance.SendNotification("BATTLE_SET_PROGRESS");
            }
            // Vibration happens only when ShakeFlag is 0.
            if (GameGlobalData.ShakeFlag == 0)
            {
                ShowVibrator(divideCount);
            }
            if (_tweem != null)
            {
                _tweem.Kill(false);
                _tweem = null;
            }
            _tran.gameObject.SetActive(false);
            Singleton<AudioManager>.Instance.PlaySpeciSound(GameGlobalData.VenomDieSounds[_ballVO.DivideCount - 1]);
            OnDie();

            // Reaching NeedHitCount passes the level and skips the item roll; otherwise HasItem
            // forces a drop.
            if (GameGlobalData.HitCount == GameGlobalData.NeedHitCount)
            {
                ApplicationFacade.Instance.SendNotification("GAME_PASS");
            }
            else if (hasItem == 1)
            {
                CreateRandomItem(true);
            }
            else
            {
                CreateRandomItem(false);
            }
            // The global flag allows one layer shake at a time; ShakeCallback clears it when the
            // shake ends.
            if (!GameGlobalData.IsLayerShake)
            {
                GameGlobalData.IsLayerShake = true;
                Singleton<UIViewManager>.Instance.LayerShake(UIViewManager.LAYER_LONG, _ballVO.Shake, Vector2.up * 30, 10, 10, false, false, ShakeCallback);
            }
        }

        /// <summary>
        /// Level is clamped to [4, 100] and divided by the ball's ShowValue. The rounded-up result
        /// is the coin count, at most once per 0.1 s.
        /// </summary>
        protected virtual void HitCoin()
        {
            if (GameGlobalData.IsPlayerCoinBullet && _coinBulletCreateCoinTimer <= 0)
            {
                _coinBulletCreateCoinTimer = _coinBulletCreateCoinPeriod;
                int level = GameGlobalData.CurLevel;
                level = level > 100 ? 100 : level;
                level = level < 4 ? 4 : level;
                float diff = level / _ballVO.ShowValue;
                Singleton<CoinManager>.Instance.SpawnCoinBulletCoin(Mathf.CeilToInt(diff), transform.localPosition);
            }
        }

        protected virtual void StartDivide()
        {
            // Hits stop so further bullets cannot damage the ball while BallManger replaces it.
            _isCanHit = false;
            Singleton<BallManger>.Instance.Divide(_tran.localPosition, _ballVO);
        }

        /// <summary>
        /// Each successful roll bumps DropItemsInLevel before the cap check, so capped rolls still
        /// count. The item is a weighted pick: weights {2, 3, 5} give sum 10, and rand 4.2 passes
        /// 2, leaves 2.2 ≤ 3, choosing index 1. The type is offset from ReduceTimer.
        /// </summary>
        protected virtual void CreateRandomItem(bool isDrop)
        {
            if (_ballVO.DivideCount > _createItemLevelLimit)
            {
                var chance = _createItemLevelFactor;
                if (isDrop)
                {
                    chance = 1;
                }
                if (Random.Range(0f, 1f) < chance)
                {
                    GameGlobalData.DropItemsInLevel++;
                    LevelStruct levelStruct = Singleton<GameJson>.Instance.LevelJson[GameGlobalData.CurLevel];
                    var itemsNum = levelStruct.ItemsDropNum;
                    if (GameGlobalData.DropItemsInLevel > itemsNum[1])
                    {
                        return;
                    }
                    var weights = levelStruct.ItemsDropWeight;
                    int sum = 0;
                    foreach (var m in weights)
                    {
                        sum += m;
                    }
                    if (sum == 0)
                    {
                        return;
                    }
                    var rand = Random.Range(0f, sum);
                    for (int i = 0; i < weights.Length; i++)
                    {
                        if (rand <= weights[i])
                        {
                            CoinManager.Type type = (CoinManager.Type)(i + (int)CoinManager.Type.ReduceTimer);
                            Singleton<CoinManager>.Instance.Sqawn(transform.localPosition, type);
                            break;
                        }
                        rand -= weights[i];
                    }
                }
            }
            // A test item in [ReduceTimer, Shield) spawns on every death, independent of the roll.
            if (ItemTest.Instance.TestItem >= CoinManager.Type.ReduceTimer && ItemTest.Instance.TestItem < CoinManager.Type.Shield)
            {
                Singleton<CoinManager>.Instance.Sqawn(transform.localPosition, ItemTest.Instance.TestItem);
            }
        }

        /// <summary>
        /// Pauses transform tweens, stops movement and hits, and freezes the coin timer; Continue
        /// undoes each.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            _tran.DOPause();
            _isCanHit = false;
            _isPaused = true;
        }

        public override void Continue()
        {
            base.Continue();
            _tran.DOPlay();
            _isCanHit = true;
            _isPaused = false;
        }

        /// <summary>
        /// Hook run when the ball leaves play, from ProcessDie or from Clean if not already dead.
        /// </summary>
        protected virtual void OnDie()
        {
            
        }

        /// <summary>
        /// Chooses the hit effect per bullet type, applies slowdowns and hands the bullet a value
        /// for its own logic. Small bullets raise the effect by 0.8, and lasers place it at the
        /// ball.
        /// </summary>
        public void HitEff(Bullet bullet, Vector2 hitPos)
        {
            var type = HitEffect.Type.Common;
            switch (bullet.type)
            {
                case BulletType.SmallBullet:
                case BulletType.EnhancedSmallBullet:
                    Slowing(SLOW_SPEED);
                    hitPos = new Vector2(hitPos.x, hitPos.y + 0.8f);
                    bullet.OnTriggerLogic(0);
                    break;

                case BulletType.FireBall:
                    type = HitEffect.Type.Weapon_2;
                    Slowing(SLOW_SPEED);
                    bullet.OnTriggerLogic(0);
                    break;

                case BulletType.GreenBall:
                    bullet.OnTriggerLogic(_hitCount + bullet.atk);
                    // Below y 9.6 a green-ball hit picks a new green-ball angle and allows one
                    // top-wall bounce.
                    if (_tran.localPosition.y <= 9.6f)
                    {
                        _isTop = true;
                        ChangeDirection(GameGlobalData.BarrierGreenBallAngleMin, GameGlobalData.BarrierGreenBallAngleMax);
                    }
                    break;

                case BulletType.Lase:
                    type = HitEffect.Type.Weapon_3;
                    hitPos = _tran.localPosition;
                    break;

                case BulletType.Rocket:
                case BulletType.RocketBomb:
                    type = HitEffect.Type.Null;
                    bullet.OnTriggerLogic(_hitCount);
                    break;
                case BulletType.Thunder:
                    type = HitEffect.Type.Null;
                    bullet.OnTriggerLogic(_hitCount);
                    break;
                // Replaces any previous thunder effect with one at half the ball's scale and
                // freezes movement through a zero slowdown.
                case BulletType.ThunderBomb:
                    type = HitEffect.Type.Null;
                    if (!_isDie)
                    {
                        if(_effObj!=null)
                        {
                            _effObj.Clean();
                        }
                        _effObj = _hitEffect.Spawn(_tran.localPosition, HitEffect.Type.Weapon_5, true);
                        _effObj.transform.localScale = Vector2.one * _tran.localScale.x * 0.5f;
                        Slowing(0);
                    }
                    bullet.OnTriggerLogic(_hitCount);
                    break;
            }
            _hitEffect.Spawn(hitPos, type, true);
            // A ball that died in this hit also gets a bomb effect scaled by its BombScale.
            if (_isDie)
            {
                _bombEffect.Spawn(_tran.localPosition, _ballVO.BombScale * GameGlobalData.ExpandVenomScaleFactor, true);
            }
        }

        void ShakeCallback()
        {
            GameGlobalData.IsLayerShake = false;
        }

        void ShowVibrator(int divideCount)
        {
            // Indexed by DivideCount - 1, so DivideCount 5 uses the fifth, longest duration.
            Singleton<SdkUtils>.Instance.ShowVibratorNoDelay(vibrateDurations[divideCount - 1]);
            if (divideCount <= 4)
            {
                vibratedFlags[0] = 1;
            }
            else if (divideCount == 5)
            {
                vibratedFlags[1] = 1;
            }
        }

        /// <summary>
        /// Kills tweens and hides the object. OnDie runs only when ProcessDie has not already run
        /// it.
        /// </summary>
        public override void Clean()
        {
            base.Clean();
            _tran.DOKill(false);
            if (_tweem != null)
            {
                _tweem.Kill(false);
                _tweem = null;
            }
            for (int i = 0; i < sprRenderers.Length; i++)
            {
                sprRenderers[i].transform.DOKill(false);
            }
            _tran.gameObject.SetActive(false);
            if (!_isDie)
            {
                OnDie();
            }
        }

        /// <summary>
        /// Random.Range on ints excludes the maximum, so the angle lies in [angleMin, angleMax - 1]
        /// degrees.
        /// </summary>
        protected void ChangeDirection(int angleMin, int angleMax)
        {
            int angle = Random.Range(angleMin, angleMax);
            SetMoveSpeed(Quaternion.Euler(0, 0, angle), _moveSpeed);
        }

        /// <summary>
        /// Reflects the current velocity about the contact normal and uses only its direction. The
        /// speed returns to the base speed × slowdown factor.
        /// </summary>
        protected void ChangeDirection(ContactPoint2D point)
        {
            Vector2 forward = Vector2.Reflect(_curMoveSpeed, point.normal);
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, forward);
            SetMoveSpeed(rotation, _moveSpeed);
        }

        /// <summary>
        /// a is the surface tangent. Rotating the velocity by twice its signed angle from a,
        /// backwards, mirrors it across the surface: +30° from the tangent becomes -30°.
        /// </summary>
        protected void ChangeDirection(Vector2 normal)
        {
            Vector2 a = Vector3.Cross(normal, Vector3.forward);
            float angle = Vector2.SignedAngle(a, _curMoveSpeed);
            Vector2 forward = Quaternion.Euler(0, 0, -2 * angle) * _curMoveSpeed;
            Quaternion rotation = Quaternion.FromToRotation(Vector3.up, forward);

            SetMoveSpeed(rotation, _moveSpeed);
        }

        /// <summary>
        /// _originMoveSpeed always holds the unslowed velocity, so SetSlowSpeed can rescale it as
        /// the slowdown eases.
        /// </summary>
        public virtual void SetMoveSpeed(Quaternion rotation, Vector2 speed)
        {
            _curMoveSpeed = rotation * speed * _slowDownSpeed;
            if (!_isSlow)
            {
                _originMoveSpeed = _curMoveSpeed;
            }
            else
            {
                _originMoveSpeed = rotation * speed;
            }
        }

        protected virtual void SetSlowSpeed()
        {
            _curMoveSpeed = _originMoveSpeed * _slowDownSpeed;
        }

        /// <summary>
        /// Skipped during the expand tween. The first hit creates a 0.025 s scale-up-and-back
        /// tween; later hits restart it only after it finishes, so rapid hits do not stack zooms.
        /// </summary>
        protected void HurtZoom()
        {
            if (!_isExpandAnim)
            {
                if (_tweem != null)
                {
                    if (_tweem.IsComplete())
                    {
                        _tweem.Restart();
                    }
                }
                else
                {
                    _tweem = _tran.DOScale(_hitEffectZoom, 0.025f).SetAutoKill(false).SetLoops(2, LoopType.Yoyo);
                }
            }
        }

        protected void SetText()
        {
            _textMesh.text = GameUtils.FloatToUnit(_hitCount);
        }

        /// <summary>
        /// A zero factor blocks further slowdowns until Moving ends it after 2 s.
        /// </summary>
        protected void Slowing(float speed)
        {
            if (_slowDownSpeed != 0)
            {
                _isSlow = true;
                _slowDownSpeed = speed;
                _slowTime = 0;
            }
        }

        /// <summary>
        /// The cached colour skips the child-renderer walk when hit points change within the same
        /// shade.
        /// </summary>
        protected void SetSprite()
        {
            var color = GetBallColor(_hitCount);
            if (color == _colorCache)
            {
                return;
            }
            _colorCache = color;
            ChangeColor(color);
        }

        protected virtual void ChangeColor(Color color)
        {
            for (int i = 0; i < sprRenderers.Length; i++)
            {
                var renderers = sprRenderers[i].GetComponentsInChildren<SpriteRenderer>();
                foreach(var m in renderers)
                {
                    m.color = color;
                }
            }
            particleSystemWidget.SetColor(color);
            sprQuan.color = color;
            if(sprQuan_1!=null)
            {
                sprQuan_1.color = color;
                sprQuan_2.color = color;
            }
        }

        /// <summary>
        /// The rating is value / BallRedValue, clamped to 0..1, and at 1 gives BallColors[8]. Bands
        /// start at 0.89 and step down by 0.112. Band i blends BallColors[7 - i] to [8 - i] with t
        /// = (rating - start) × 4: rating 0.8 falls in band 1 (0.778), t = 0.088. Below 0.218 it
        /// blends [0] to [1].
        /// </summary>
        public Color GetBallColor(float value)
        {
            float rating = Mathf.Clamp01(value / GameGlobalData.BallRedValue);
            if (rating >= 1)
            {
                return GameGlobalData.BallColors[8];
            }
            for (int i = 0; i < 7; i++)
            {
                var start = 0.89f - 0.112f * i;
                if (rating >= start)
                {
                    rating = (rating - start) * 4;
                    return Color.Lerp(GameGlobalData.BallColors[7 - i], GameGlobalData.BallColors[8 - i], rating);
                }
            }
            rating *= 4;
            return Color.Lerp(GameGlobalData.BallColors[0], GameGlobalData.BallColors[1], rating);
        }

        /// <summary>
        /// Dead balls ignore it. The value is clamped to [0, HitCount] and then floored.
        /// </summary>
        public void SetHP(float value)
        {
            if (!_isDie)
            {
                _hitCount = Mathf.Floor(Mathf.Clamp(value, 0, _ballVO.HitCount));
                SetText();
                SetSprite();
            }
        }

        public void AddHP(float delta)
        {
            SetHP(_hitCount + delta);
        }

        /// <summary>
        /// Adds a rounded-up share of maximum hit points, e.g. HitCount 120 × 0.02 = 2.4 gives 3.
        /// </summary>
        public void AddHPRating(float rating)
        {
            AddHP(Mathf.Ceil(_ballVO.HitCount * rating));
        }
    }

    /// <summary>
    /// The scanner drives it: stay events add links, remove events drop them, and process events
    /// run heal ticks.
    /// </summary>
    public class VenomHealer : VenomCommon
    {
        public VenomScanner Scanner;
        public LineSprite LineTran;
        public ParticleSystemWidget HealParticle;

        /// <summary>
        /// No more than three links exist at once.
        /// </summary>
        protected int _maxHealCount = 3;
        protected List<HealerModule> _healerModules = new List<HealerModule>();

        protected override void Awake()
        {
            base.Awake();
            Scanner.EventOnTargetStay.AddListener(OnTargetStay);
            Scanner.EventOnRemoveTarget.AddListener(OnRemoveTarget);
            Scanner.EventOnProcessTarget.AddListener(StartHealing);
        }

        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);
            ClearHealerModules();
        }

        /// <summary>
        /// Links only to a living, damaged ball that is not a healer and is not already linked,
        /// healing 2% per tick.
        /// </summary>
        protected virtual void OnTargetStay(GameObject go)
        {
            var target = go.gameObject.GetComponent<VenomCommon>();
            if (target != null &&
                _healerModules.Count < _maxHealCount &&
                !(target is VenomHealer || target.GetIsFullHitCount || target.GetIsDie) &&
                _healerModules.Find(x => x.Target == target) == null)
            {
                HealerModule healer = new HealerModule(this, target, LineTran, 0.02f);
                _healerModules.Add(healer);
            }
        }

        protected virtual void OnRemoveTarget(GameObject go)
        {
            var target = go.gameObject.GetComponent<VenomCommon>();
            if (target != null)
            {
                RemoveTargetHealer(_healerModules.Find(x => x.Target == target));
            }
        }

        protected virtual void RemoveTargetHealer(HealerModule healer)
        {
            if (healer != null)
            {
                healer.Destroy();
                _healerModules.Remove(healer);
            }
        }

        /// <summary>
        /// Dropping all links on death removes the lines and stops the targets' heal particles.
        /// </summary>
        protected override void OnDie()
        {
            base.OnDie();
            ClearHealerModules();
        }

        protected void ClearHealerModules()
        {
            foreach (var healer in _healerModules)
            {
                healer.Destroy();
            }
            _healerModules.Clear();
        }

        /// <summary>
        /// Removal runs backwards so deleting from the list skips nothing; remaining links then
        /// tick.
        /// </summary>
        protected virtual void StartHealing()
        {
            for (int i = _healerModules.Count - 1; i >= 0; i--)
            {
                if (_healerModules[i].GetIsTargetFullHitCount || _healerModules[i].GetIsTargetDie)
                {
                    RemoveTargetHealer(_healerModules[i]);
                }
            }
            foreach (var healer in _healerModules)
            {
                healer.Update();
            }
        }

        /// <summary>
        /// A HealFactor of 0 makes Heal skip, so links stay drawn but stop healing while paused.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            foreach (var healer in _healerModules)
            {
                healer.HealFactor = 0;
            }
        }

        public override void Continue()
        {
            base.Continue();
            foreach (var healer in _healerModules)
            {
                healer.HealFactor = 1;
            }
        }
    }

    /// <summary>
    /// One healer-to-target link: a cloned line sprite plus a timer that periodically heals the
    /// target.
    /// </summary>
    public class HealerModule
    {
        public float HealRating;
        public VenomHealer Master;
        public VenomCommon Target;
        public float HealPeriod = 0.5f;
        public float HealFactor = 1f;

        protected LineSprite _lineRenderer;
        protected float _healTimer;

        /// <summary>
        /// The timer starts full, so the first heal waits one HealPeriod of ticks. The line clone
        /// shares the template's parent.
        /// </summary>
        public HealerModule(VenomHealer master, VenomCommon target, LineSprite lineTran, float healRating)
        {
            HealRating = healRating;
            Master = master;
            Target = target;
            _healTimer = HealPeriod;
            _lineRenderer = GameObject.Instantiate(lineTran, lineTran.transform.parent);
            _lineRenderer.Renderer.enabled = true;
            UpdateLinePos();
            target.GetHealParticle.Play();
        }

        public bool GetIsTargetFullHitCount
        {
            get
            {
                return Target.GetIsFullHitCount;
            }
        }

        public bool GetIsTargetDie
        {
            get
            {
                return Target.GetIsDie;
            }
        }

        /// <summary>
        /// Destroys the cloned line and clears both references, so the module cannot be reused.
        /// </summary>
        public void Destroy()
        {
            _lineRenderer.gameObject.SetActive(false);
            GameObject.Destroy(_lineRenderer.gameObject);
            _lineRenderer = null;
            Target.GetHealParticle.Stop();
            Master = null;
            Target = null;
        }

        /// <summary>
        /// The timer counts down only on calls where it is still positive. The heal fires on the
        /// first call after it reaches zero, then it resets to 0.5.
        /// </summary>
        public void Update()
        {
            UpdateLinePos();
            if (_healTimer <= 0)
            {
                Heal();
                _healTimer = HealPeriod;
            }
            else
            {
                _healTimer -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Squared world distance between healer and target, avoiding a square root.
        /// </summary>
        public float GetTargetDistanceSqr()
        {
            return Vector2.SqrMagnitude(Master.transform.position - Target.transform.position);
        }

        void UpdateLinePos()
        {
            _lineRenderer.SetPosition(0, (Vector2)Master.transform.position);
            _lineRenderer.SetPosition(1, (Vector2)Target.transform.position);
            _lineRenderer.Renderer.color = Master.GetCurrentColor;
        }

        /// <summary>
        /// HealFactor only gates the heal; the amount passed is always HealRating.
        /// </summary>
        void Heal()
        {
            var add = HealRating * HealFactor;
            if (!Mathf.Approximately(add, 0))
            {
                Target.AddHPRating(HealRating);
            }
        }
    }
}
