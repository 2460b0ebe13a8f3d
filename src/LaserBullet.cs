/*
 * Plays a laser as a timed sequence. SetSize stretches the sprite and box collider from the bullet
 * up to the top edge, ZoomIn widens the sprite from zero to full width, and ZoomOut shrinks it
 * back to zero and then calls Clean. The collider is off while the laser grows and on once growth
 * completes. It goes off again when the shrink starts after a one-frame delay, so hits register
 * only in that short window.
 */
using UnityEngine;
using DG.Tweening;


namespace jalvoLia
{
    /// <summary>
    /// laser
    /// </summary>
    public class LaserBullet : Bullet
    {
        /// <summary>
        /// sprite
        /// </summary>
        public SpriteRenderer sprRenderer;

        /// <summary>
        /// collider
        /// </summary>
        public BoxCollider2D collider2d;

        /// <summary>
        /// 收缩时间
        /// </summary>
        private float _zoomOutTime = 0.3f;

        /// <summary>
        /// 伸长时间
        /// </summary>
        private float _zoomInTime = 0.1f;

        /// <summary>
        /// 初始值
        /// </summary>
        private Vector3 _origin = new Vector3(0,1,1);



        private void Awake()
        {
            AwakeInit();
        }


        public void SetSize(float wide)
        {
            collider2d.enabled = false;
            // Length runs from the local y to the top edge at 9.6; e.g. y −2 gives 11.6 and y 3
            // gives 6.6. Both branches equal 9.6 − y.
            var length = _tran.localPosition.y;
            if(length<=0)
            {
                length = length * -1 + 9.6f;
            }
            else
            {
                length = 9.6f - length;
            }

            // _origin has x 0, so the sprite starts with no width and ZoomIn grows x to 1.
            sprRenderer.transform.localScale = _origin;
            sprRenderer.size = new Vector2(wide, length);
            // The collider is 0.5 narrower than the sprite and offset by half its length, so it
            // extends upward from the bullet's origin.
            collider2d.size = new Vector2(wide -0.5f, length);
            collider2d.offset = new Vector2(0, length / 2);
            ZoomIn();
        }


        public void SetProperty(float atk)
        {
            if(_atk != atk)
            {
                _atk = atk;
            }
        }


        public override void Clean()
        {            
            // Disables the collider and kills the sprite's scale tweens, so a laser cleaned early
            // neither keeps hitting nor finishes its tweens after reuse.
            collider2d.enabled = false;
            sprRenderer.transform.DOKill();           
            base.Clean();
        }


        /// <summary>
        /// 伸长
        /// </summary>
        private void ZoomIn()
        {
            sprRenderer.transform.DOScaleX(1,_zoomInTime).SetAutoKill().OnComplete(ZoomOut);
        }


        /// <summary>
        /// 收缩
        /// </summary>
        private void ZoomOut()
        {
            collider2d.enabled = true;
            // The one-frame SetDelay keeps the collider on for about a frame before OnStart turns
            // it off; Clean runs when the shrink completes.
            sprRenderer.transform.DOScaleX(0, _zoomOutTime).SetDelay(Time.deltaTime).SetAutoKill().OnComplete(Clean).OnStart(OnStart);
        }


        /// <summary>
        /// 收缩开始
        /// </summary>
        private void OnStart()
        {
            collider2d.enabled = false;
        }


    }
}
