/*
 * Base class for a UI panel whose root GameObject comes from a Resources prefab through CreateView
 * and is switched on or off by the show and hide methods. On first use OnShow runs OnLoad and then
 * OnInit lazily, and the flags make repeated show or hide calls no-ops. Show and Hide add DOTween
 * scale animations, and Hide deactivates the root only when its tween completes.
 */
using UnityEngine;
using System;
using DG.Tweening;
namespace jalvoLia
{
    public class UIView : IView
    {
        private bool _IsInit;
        private bool _IsLoad;
        private bool _IsShow;
        private GameObject _Root;
        public bool IsInit { get { return _IsInit; } }
        public bool IsLoad { get { return _IsLoad; } }
        public bool IsShow { get { return _IsShow; } }
        public GameObject Root { get { return _Root; } }
        public virtual void OnInit() { _IsInit = true; }
        public virtual void OnLoad() { _IsLoad = true; }
        /// <summary>
        /// The base versions of OnShow and OnHide accept callback but never invoke it.
        /// </summary>
        public virtual void OnShow(Action callback = null)
        {
            // Load runs before Init; _Root is only assigned by CreateView, so that has to have run
            // before the SetActive call below.
            if (!_IsLoad)
            {
                OnLoad();
            }
            if (!_IsInit)
            {
                OnInit();
            }
            if (!_IsShow)
            {
                _IsShow = true;
                _Root.SetActive(_IsShow);
            }
        }
        public virtual void OnHide(Action callback = null)
        {
            if (_IsShow)
            {
                _IsShow = false;
                _Root.SetActive(_IsShow);
            }
        }

        public void Show(Transform tran, Vector3 to)
        {
            // Starts at zero scale and grows to the target over 0.3 seconds with an overshooting
            // ease.
            tran.localScale = Vector3.zero;
            tran.DOScale(to, 0.3f).SetAutoKill().SetEase(Ease.OutBack);
        }
        public void Hide(Transform tran, Action callback = null)
        {
            // The flag and the active state change only when the tween completes, so IsShow stays
            // true during the 0.3-second shrink.
            tran.DOScale(Vector3.zero, 0.3f).SetAutoKill().SetEase(Ease.InOutBack).OnComplete(() =>
             {
                 if (_IsShow)
                 {
                     _IsShow = false;
                     _Root.SetActive(_IsShow);
                 }
                 if (callback != null)
                 {
                     callback();
                 }
             });
        }
        public virtual void OnDestory() { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
        protected void CreateView(string path, Transform parent = null)
        {
            // The prefab is loaded by Resources path and instantiated; without a parent, it stays
            // at the scene root.
            _Root = GameObject.Instantiate(Resources.Load(path)) as GameObject;
            var tran = _Root.transform;
            if (parent != null)
            {
                tran.SetParent(parent);
            }
            GameUtils.SetTranOrigin(tran);
            GameUtils.SetUIStretch(tran);
        }
    }
}
