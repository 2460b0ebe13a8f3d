/*
 * Singleton that owns the main camera and canvas, a set of sorting layers, and a registry of
 * UIView objects keyed by name. Init has to run before the layer methods are used. It finds the
 * scene objects named MainCamera and MainCanvas, reads the canvas scale, and creates four UI
 * layers under the canvas plus one sprite layer, each stored in _layerDic under its order
 * constant. Views are added with RegisterView and then shown, hidden, fetched or removed by name.
 * A lookup of an unknown name or key logs an error and returns a fallback instead of throwing, and
 * some overloads also send a PureMVC notification through the application facade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using PureMVC.Interfaces;
namespace jalvoLia
{
    public class UIViewManager : Singleton<UIViewManager>
    {
        public static float ScreenHalfWidth = 0;
        private enum Type
        {
            UI,
            Sprite,
        }
        /// <summary>
        /// Each constant is both the dictionary key and the Canvas sortingOrder of its layer, so
        /// higher values draw on top; LAYER_SPRITE (40) sits between LAYER_LONG and LAYER_MID.
        /// </summary>
        public const int LAYER_LONG = 1;
        public const int LAYER_SPRITE = 40;
        public const int LAYER_MID = 60;
        public const int LAYER_SHORT = 80;
        public const int LAYER_SHORTEST = 90;
        public static class LayerOrder
        {
            public const int UnderUI = LAYER_SPRITE;
        }
        /// <summary>
        /// UI的缩放
        /// </summary>
        public float ScreenScale = 0;
        private Camera _mainCamera;
        private Canvas _mainCanvas;
        private Dictionary<int, GameLayer> _layerDic;
        private Dictionary<string, UIView> _viewDic;
        private IFacade _facade;
        private UIViewManager()
        {
            _layerDic = new Dictionary<int, GameLayer>();
            _viewDic = new Dictionary<string, UIView>();
            // The facade is read once, at construction, so ApplicationFacade.Instance needs to be
            // usable when this singleton is first created.
            _facade = ApplicationFacade.Instance;
        }
        public Camera mainCamera { get { return _mainCamera; } }
        public Canvas mainCanvas { get { return _mainCanvas; } }
        public void Init()
        {
            _mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
            _mainCanvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
            // Only the x component of the canvas scale is read.
            ScreenScale = _mainCanvas.transform.localScale.x;
            SetLayer(LAYER_LONG, Type.UI);
            SetLayer(LAYER_MID, Type.UI);
            SetLayer(LAYER_SHORT, Type.UI);
            SetLayer(LAYER_SHORTEST, Type.UI);
            SetLayer(LAYER_SPRITE, Type.Sprite);
            // Simplifies to Screen.width * ScreenScale / 2; for example, 1080 pixels at scale 0.01
            // gives 10.8 / 2 = 5.4.
            ScreenHalfWidth = (Screen.width * ScreenScale / 0.01f) / 100 / 2f;
        }
        public float GetScreenWide()
        {
            // Equals Screen.width * ScreenScale * 100; for example, 1080 * 0.01 * 100 = 1080.
            return (Screen.width * ScreenScale / 0.01f);
        }
        public void LayerShake(int key, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true, TweenCallback callback = null)
        {
            var tran = GetLayerTran(key);
            tran.DOShakePosition(duration, strength, vibrato, randomness, snapping, fadeOut).OnComplete(() =>
             {
                 // After the shake, x and y reset to 0 but z is kept, since sprite layers store
                 // their order in z.
                 tran.localPosition = new Vector3(0, 0, tran.localPosition.z);
                 if (callback != null)
                 {
                     callback();
                 }
             });
        }
        public Transform GetLayerTran(int key)
        {
            if (_layerDic.ContainsKey(key))
            {
                return _layerDic[key].Tran;
            }
            else
            {
                Debug.LogError("GetLayerTran Key is not contains:" + key);
                // Each miss creates a new unparented GameObject named ErrorObj, so callers never
                // receive null.
                return new GameObject("ErrorObj").transform;
            }
        }
        public int GetLayerOrder(int key)
        {
            if (_layerDic.ContainsKey(key))
            {
                return _layerDic[key].Layer;
            }
            else
            {
                Debug.LogError("GetLayerOrder Key is not contains:" + key);
                // The fallback value 1 equals LAYER_LONG.
                return 1;
            }
        }
        public void RegisterView(string viewName, UIView view)
        {
            // A duplicate name logs an error and keeps the first view; OnRegister runs only for
            // views that are accepted.
            if (!_viewDic.ContainsKey(viewName))
            {
                view.OnRegister();
                _viewDic.Add(viewName, view);
            }
            else
            {
                Debug.LogError("View register is contain:" + viewName);
            }
        }
        public void RemoveView(string viewName)
        {
            if (_viewDic.ContainsKey(viewName))
            {
                _viewDic[viewName].OnRemove();
                _viewDic.Remove(viewName);
            }
            else
            {
                Debug.LogError("View register is null:" + viewName);
            }
        }
        public void ShowView(string viewName, Action callback = null)
        {
            if (_viewDic.ContainsKey(viewName))
            {
                _viewDic[viewName].OnShow(callback);
            }
            else
            {
                Debug.LogError("ShowView is null:" + viewName);
            }
        }
        public void ShowView(string viewName, string notificationName, Action callback = null)
        {
            if (_viewDic.ContainsKey(viewName))
            {
                _viewDic[viewName].OnShow(callback);
            }
            else
            {
                Debug.LogError("ShowView is null:" + viewName);
            }
            // The notification is sent even when the view name is not registered.
            _facade.SendNotification(notificationName);
        }
        public void ShowView(params string[] viewName)
        {
            for (int i = 0; i < viewName.Length; i++)
            {
                // The cast to Action selects the two-argument overload, so the loop does not call
                // back into this params version.
                ShowView(viewName[i], (Action)null);
            }
        }
        public void HideView(string viewName, Action callback = null)
        {
            if (_viewDic.ContainsKey(viewName))
            {
                _viewDic[viewName].OnHide(callback);
            }
            else
            {
                Debug.LogError("HideView is null:" + viewName);
            }
        }
        public void HideView(string viewName, string notificationName, Action callback = null)
        {
            if (_viewDic.ContainsKey(viewName))
            {
                _viewDic[viewName].OnHide(callback);
            }
            else
            {
                Debug.LogError("HideView is null:" + viewName);
            }
            _facade.SendNotification(notificationName);
        }
        public void HideViews(params string[] viewName)
        {
            for (int i = 0; i < viewName.Length; i++)
            {
                HideView(viewName[i], null);
            }
        }
        public T GetView<T>(string viewName) where T : UIView
        {
            if (_viewDic.ContainsKey(viewName))
            {
                return _viewDic[viewName] as T;
            }
            else
            {
                Debug.LogError("GetView is null:" + viewName);
                // A missing name returns a new, unregistered UIView cast with as, which gives null
                // for any T derived from UIView.
                return new UIView() as T;
            }
        }
        private void SetLayer(int key, Type type)
        {
            if (type == Type.UI)
            {
                // UI layers come from the GameUI/UILayer prefab, which must carry a Canvas; adding
                // a GraphicRaycaster lets its elements receive pointer events.
                var tmp = GameObject.Instantiate(Resources.Load("GameUI/UILayer")) as GameObject;
                tmp.AddComponent<GraphicRaycaster>();
                var tran = tmp.transform;
                tran.SetParent(_mainCanvas.transform);
                GameUtils.SetTranOrigin(tran);
                GameUtils.SetUIStretch(tran);
                Canvas canvas = tmp.GetComponent<Canvas>();
                canvas.name = "LayerUI_" + key;
                canvas.sortingOrder = key;
                // Dictionary.Add throws if the same key is set up twice, for example when Init
                // runs a second time.
                _layerDic.Add(key, new GameLayer(key, tmp.transform));
            }
            else if (type == Type.Sprite)
            {
                // Sprite layers are plain GameObjects outside the canvas, and their order is
                // expressed as z equal to the key, for example 40.
                var tmp = new GameObject("LayerUI_" + key);
                tmp.transform.localPosition = new Vector3(0, 0, key);
                _layerDic.Add(key, new GameLayer(key, tmp.transform));
            }
        }
        private class GameLayer
        {
            public int Layer;
            public Transform Tran;
            public GameLayer(int layer, Transform tran)
            {
                Layer = layer;
                Tran = tran;
            }
        }
    }
}
