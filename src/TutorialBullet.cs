/*
 * UI tutorial bullet that caches its RectTransform on Awake; its trigger handler and Move have
 * empty bodies.
 */
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    public class TutorialBullet : MonoBehaviour
    {
        private RectTransform _tran;

        void Awake()
        {
            _tran = transform as RectTransform;
        }

        protected void OnTriggerEnter2D(Collider2D col)
        {
        }
        
        public void Move(Vector2 pos)
        {
        }
    }
}
