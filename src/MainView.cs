/*
 * Loads the main-screen prefab into the long-lived UI layer and caches references to its coin
 * display, vibration button, start area and offline-reward panel. It registers a MainViewMediator
 * named "MAIN" to handle input on them. Showing and hiding run through DOTween sequences kept
 * alive for reuse, with the given callback fired on completion. Hiding also switches the start
 * area off at once and calls the base hide only after its sequence ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class MainView : UIView
    {
        public CustomEventHandler EventStart;
        public Text txtCoin;
        public Transform traIcon;
        public RectTransform tranCoin;
        public RectTransform tranShake;
        public GameObject objShootText;
        public Button btnShake;

        public RectTransform tranOffline;
        public Button btnOffline;
        public Image imgYellowBg;
        public Image imgProgress;
        public Text txtOfflineCost;
        public Text txtOfflineTime;

        private Sequence _sequenceIn;
        private Sequence _sequenceOut;


        public MainView() : base()
        {
        }

        public override void OnLoad()
        {
            base.OnLoad();
            Transform layer = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_LONG);
            CreateView("GameUI/MainView", layer);
        }

        public override void OnInit()
        {
            base.OnInit();
            Transform _tran = Root.transform;
            tranCoin = _tran.Find("TranCoin") as RectTransform;
            txtCoin = tranCoin.Find("TxtCoin").GetComponent<Text>();
            traIcon = tranCoin.Find("ImgIcon");

            //震动
            tranShake = _tran.Find("TranShake") as RectTransform;
            btnShake = tranShake.Find("BtnShake").GetComponent<Button>();

            //点击任意区域开始游戏
            objShootText = _tran.Find("ShootText").gameObject;
            EventStart = _tran.Find("BtnStart").GetComponent<CustomEventHandler>();

            //离线
            tranOffline = _tran.Find("TranOffline") as RectTransform;
            btnOffline = tranOffline.Find("ImgOffline/BtnGet").GetComponent<Button>();
            imgYellowBg = tranOffline.Find("ImgOffline/ImgBg").GetComponent<Image>();
            imgProgress = tranOffline.Find("ImgOffline/ImgProgress").GetComponent<Image>();
            txtOfflineCost = tranOffline.Find("ImgOffline/TxtCost").GetComponent<Text>();
            txtOfflineTime = tranOffline.Find("ImgOffline/TxtTime").GetComponent<Text>();

            // Registration comes after every field is assigned, because the mediator's OnRegister
            // attaches listeners to EventStart, btnOffline and btnShake.
            ApplicationFacade.Instance.RegisterMediator(new MainViewMediator("MAIN", this));
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnShow(System.Action callback = null)
        {
            base.OnShow();
            if (_sequenceIn == null)
            {
                _sequenceIn = DOTween.Sequence();
                // Auto-kill is off so the sequence survives completion and can be restarted on the
                // next show instead of being rebuilt.
                _sequenceIn.SetAutoKill(false);
                _sequenceIn.Play();
            }
            else
            {
                _sequenceIn.Restart(true);
            }
            // onComplete is reassigned on every call, so only the callback from the most recent
            // show runs.
            _sequenceIn.onComplete = () =>
            {
                if (callback != null)
                {
                    callback();
                }
            };
        }

        public override  void OnHide(System.Action callback = null)
        {
            // The start area is switched off immediately so it cannot be tapped during the hide;
            // the mediator turns it back on one second after MAIN_INIT.
            EventStart.gameObject.SetActive(false);
            if (_sequenceOut == null)
            {
                _sequenceOut = DOTween.Sequence();
                _sequenceOut.SetAutoKill(false);
                _sequenceOut.Play();
            }
            else
            {
                _sequenceOut.Restart(true);
            }
            _sequenceOut.onComplete = () =>
            {
                if (callback != null)
                {
                    callback();
                }
                // The base hide runs inside the completion handler, after the caller's callback.
                base.OnHide(null);
            };
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Removes the mediator registered under the same "MAIN" name in OnInit.
            ApplicationFacade.Instance.RemoveMediator("MAIN");
        }
    }
}
