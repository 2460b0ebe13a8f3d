/*
 * A venom that can blow up and set off nearby venoms of the same kind. When its hit count runs
 * out, a single-divide blaster first swells and shakes for 0.7 seconds, then spawns an explosion
 * effect and dies. Its death then checks blasters within a 3-unit radius. Those with 10% or less
 * health left, or at most 1 hit left, start their own explosion. Blasters with any other
 * DivideCount die at once, without the animation or the chain. Pause and Continue also stop and
 * resume the explosion sequence.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class VenomBlaster : VenomCommon
    {
        public Transform Needle1;
        public Transform Needle2;
        /// <summary>
        /// Health fraction at or below which a neighbouring explosion triggers TryExplode.
        /// </summary>
        protected float _threshold = 0.1f;
        protected float _explodeRadius = 3.0f;      //半径
        protected Sequence _explodeAnim;
        /// <summary>
        /// Position captured when the explosion starts. Vibrate shakes around it, and the effect is
        /// placed there.
        /// </summary>
        protected Vector2 _pos;
        /// <summary>
        /// Guards StartExplodeAnim so a second trigger during the animation is ignored.
        /// </summary>
        protected bool _isExploding;
        private List<SpriteRenderer> _needles;

        protected override void Awake()
        {
            base.Awake();
            _needles = new List<SpriteRenderer>();
            // Each child needle first has its tweens killed and completed, then pulses its Y scale
            // down by 0.15 and back every 0.5 seconds, forever. Its renderer is also kept so
            // ChangeColor can tint it.
            foreach (Transform needle in Needle1)
            {
                DOTween.Kill(needle, true);
                needle.DOScaleY(needle.localScale.y - 0.15f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                _needles.Add(needle.GetComponent<SpriteRenderer>());
            }

            foreach (Transform needle in Needle2)
            {
                DOTween.Kill(needle, true);
                needle.DOScaleY(needle.localScale.y - 0.15f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                _needles.Add(needle.GetComponent<SpriteRenderer>());
            }
        }

        protected override void InitState(BallVO ballVO)
        {
            base.InitState(ballVO);
            // Clears any leftover explosion sequence and the exploding flag, so the blaster starts
            // its new state unexploded.
            StopAnim();
            _isExploding = false;
        }

        protected override void OnDie()
        {
            base.OnDie();
            // Triggers the chain check after the base death logic has run.
            Explode();
        }

        protected override void Hitting(Vector2 pos, Bullet bullet)
        {
            if (!_isDie && !GameGlobalData.IsDie)
            {
                // Damage is scaled by a global factor. Example: hit count 5, atk 2, factor 1.5
                // gives 5 − 3 = 2. That is still above zero, so the text, sprite, zoom and coin
                // update instead of exploding.
                _hitCount -= bullet.atk * GameGlobalData.EnhanceBulletDamageFactor;
                if (!_isDie && _hitCount <= 0)
                {
                    StartExplodeAnim();
                }
                else if (_hitCount > 0)
                {
                    SetText();
                    SetSprite();
                    HurtZoom();
                    HitCoin();
                }
                // The hit effect plays whether or not this hit was the killing one.
                HitEff(bullet, pos);
            }
        }



        public void StopAnim()
        {
            if (_explodeAnim != null)
            {
                _explodeAnim.Kill(false);
            }
            _explodeAnim = null;
        }

        public void StartExplodeAnim()
        {
            if (!_isExploding)
            {
                StopAnim();
                // Only a blaster with DivideCount 1 gets the swell, shake and effect. Any other
                // count goes straight to ProcessDie.
                if (_ballVO.DivideCount == 1)
                {
                    _pos = transform.position;
                    _isExploding = true;
                    _explodeAnim = DOTween.Sequence();
                    // X and Y scale to 1.35 together, because Join runs alongside Append.
                    // Exploding runs when both finish.
                    _explodeAnim.Append(transform.DOScaleX(1.35f, 0.7f).SetEase(Ease.OutQuad));
                    _explodeAnim.Join(transform.DOScaleY(1.35f, 0.7f).SetEase(Ease.OutQuad));
                    _explodeAnim.AppendCallback(Exploding);
                    _explodeAnim.OnUpdate(Vibrate);
                }
                else
                {
                    ProcessDie();
                }
            }
        }

        protected virtual void Exploding()
        {
            ParticleSystem effect = Instantiate(Resources.Load<ParticleSystem>(ResPath.BLASTER_EXPLO));
            // The effect is parented to the UnderUI layer and given the world position captured in
            // _pos as its local position.
            effect.transform.SetParent(UIViewManager.Instance.GetLayerTran(UIViewManager.LayerOrder.UnderUI));
            effect.transform.localPosition = _pos;
            ProcessDie();
        }

        public override void Pause()
        {
            base.Pause();
            if (_explodeAnim != null && _explodeAnim.IsActive())
            {
                _explodeAnim.Pause();
            }
        }

        public override void Continue()
        {
            base.Continue();
            if (_explodeAnim != null && _explodeAnim.IsActive())
            {
                _explodeAnim.Play();
            }
        }

        protected void Vibrate()
        {
            if (!_isPaused)
            {
                // Moves the blaster to a random point within 0.05 units of _pos on every update.
                // It stays still while paused.
                transform.position = _pos + Random.insideUnitCircle * 0.05f;
            }
        }

        protected override void ChangeColor(Color color)
        {
            base.ChangeColor(color);
            foreach (SpriteRenderer needle in _needles)
            {
                needle.color = color;
            }
        }

        public void Explode()
        {
            if (_ballVO.DivideCount == 1)
            {
                // The mask 256 limits the overlap query to the single layer at index 8. Any
                // VenomBlaster on that layer within 3 units is asked to TryExplode.
                foreach (Collider2D collider in Physics2D.OverlapCircleAll(transform.position, _explodeRadius, 256))
                {
                    VenomBlaster blaster = collider.GetComponent<VenomBlaster>();
                    if (blaster != null)
                    {
                        blaster.TryExplode();
                    }
                }
            }
        }

        public void TryExplode()
        {
            // Example: HitCount 20 with 2 hits left gives a factor of 0.1, which explodes. With 3
            // hits left the factor is 0.15 and the count is above 1, so nothing happens.
            float factor = Mathf.Clamp01(_hitCount / _ballVO.HitCount);

            if (factor <= _threshold || _hitCount <= 1.0f)
            {
                if (!_isDie && !GameGlobalData.IsDie)
                {
                    // The count is forced to zero so the blaster counts as destroyed before its
                    // explosion starts.
                    _hitCount = 0;
                    if (!_isDie && _hitCount <= 0)
                    {
                        StartExplodeAnim();
                    }
                }

            }
        }



        protected override void SetRotate()
        {
            base.SetRotate();
            // One full turn takes 4 seconds times DivideCount, so a count of 3 means 12 seconds.
            // The two needle groups spin in opposite directions. Killing their tweens first stops
            // rotations from stacking when SetRotate runs again.
            float time = 4 * _ballVO.DivideCount;
            DOTween.Kill(Needle1);
            Needle1.DORotate(new Vector3(0, 0, 360), time, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental);
            DOTween.Kill(Needle2);
            Needle2.DORotate(new Vector3(0, 0, -360), time, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental);
        }
    }
}
