/*
 * Base class for pooled scene objects. AwakeInit caches the transform, the Rigidbody2D and all
 * child sprite renderers, and must run in Awake before any other member touches _tran. _isDirty
 * true means the instance is free for GameItemManager to reuse, and Clean sets it and parks the
 * object at GameItemHidePos.
 */
using UnityEngine;
using DG.Tweening;

namespace jalvoLia
{
    public class GameItem : MonoBehaviour
    {
        protected bool _isDirty;
        protected Transform _tran;
        protected Rigidbody2D _rig2D;
        protected SpriteRenderer[] _renderers;

        public bool IsDirty { get { return this._isDirty; } }

        protected void AwakeInit()
        {
            _isDirty = false;
            _tran = transform;
            _rig2D = GetComponent<Rigidbody2D>();
            // The true argument includes inactive children, so renderers hidden at Awake are still
            // collected.
            _renderers = GetComponentsInChildren<SpriteRenderer>(true);
        }

        public virtual void SetParent(Transform parent)
        {
            _tran.SetParent(parent);
            // Adds the parent's local z to the first renderer's sorting order and copies the
            // result to the rest, so at least one SpriteRenderer is required. GameItemManager
            // calls this only for new instances, so the shift is not reapplied on reuse.
            _renderers[0].sortingOrder += (int)parent.localPosition.z;
            for (int i = 1; i < _renderers.Length; i++)
            {
                _renderers[i].sortingOrder = _renderers[0].sortingOrder;
            }
        }

        public virtual void SetActive(bool isActive) { }

        public virtual void Pause() { }

        public virtual void Continue() { }

        public virtual void Clean()
        {
            _isDirty = true;
            _tran.localPosition = GameGlobalData.GameItemHidePos;
        }
    }
}
