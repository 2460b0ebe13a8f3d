/*
 * Stretches and rotates a sprite every frame so it spans two points, drawing a straight line
 * between Positions[0] and Positions[1].
 */
using System.Collections.Generic;
using UnityEngine;

namespace jalvoLia
{
    public class LineSprite : MonoBehaviour
    {
        /// <summary>
        /// Only the first two entries are read, and SetPosition with an index other than 0 or 1
        /// throws.
        /// </summary>
        public List<Vector3> Positions=new List<Vector3>(){Vector3.zero,Vector3.zero};
        protected SpriteRenderer _spriteRenderer;

        public SpriteRenderer Renderer{
            get{
                return _spriteRenderer;
            }
        }

        void Awake()
        {
            _spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        }

        public void SetPosition(int index,Vector3 pos){
            Positions[index] = pos;
        }

        private void LateUpdate()
        {

            // Converting to Vector2 drops z, so length and angle are measured in the XY plane.
            Vector2 distance = Positions[1] - Positions[0];
            float vlaue = distance.magnitude;
            this.transform.position = (Positions[1] + Positions[0]) / 2;
            float width = _spriteRenderer.sprite.rect.size.x;
            // E.g. points 2 units apart and a sprite 200 pixels wide give 2 / 200 * 100 = 1. Under
            // a parent scaled 2 in x, local x becomes 0.5, which cancels the parent scale.
            float scale = vlaue / width * 100;
            Vector3 localScale = Vector3.one;
            localScale.x = scale / this.transform.parent.localScale.x;
            localScale.y = 1/this.transform.parent.localScale.y;
            this.transform.localScale = localScale;

            float rot = Vector2.SignedAngle(Vector2.right, distance);
            this.transform.rotation = Quaternion.Euler(0, 0, rot);

        }
    }
}
