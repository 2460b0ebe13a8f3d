/*
 * Builds the battle HUD: it instantiates the "GameUI/BattleView" prefab under the middle UI layer
 * and looks up its sound buttons, level strip, progress bar, coin text, marks and boss tip widgets
 * by child path. Once those lookups are done it registers a BattleViewMediator under the name
 * "BATTLE", which reads these fields; OnRemove removes that same name. Show and hide run through
 * DOTween sequences whose completion invokes the caller's callback, and hiding calls the base hide
 * only after that callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class BattleView : UIView
    {
        // 今日等级进度
        public Text TxtProgress;
        // 今日等级红黄色调
        public Transform ImgProgress;
        // 当前金币数
        public Text TxtCurCoin;
        // 左中右level
        public Text[] TxtLevels;
        // boss图标
        public Image[] BossTou;
        // 静音按键
        public Button BtnNoSound;
        // 设置按键
        public Button BtnSound;
        /// <summary>
        /// Coin icon whose world position the mediator stores as GameGlobalData.CoinRecoverPos when
        /// it registers.
        /// </summary>
        public Transform TranCoin;
        // 设置节点
        public RectTransform TranSound;
        // 关卡节点
        public RectTransform TranLevel;

        /// <summary>
        /// Full-screen mark faded by BATTLE_MARK; ImgMark_1 is faded to 0.7 when a level is passed,
        /// and both are cleared on end and hide.
        /// </summary>
        public Image ImgMark_0;
        public Image ImgMark_1;

        /// <summary>
        /// Plays the named level strip animations; AnimWidgetProgress does the same for the
        /// progress panel.
        /// </summary>
        public AnimatorWidget AnimWidgetLevel;
        public AnimatorWidget AnimWidgetProgress;
        public UIItemIcon UIItemIconContent;

        /// <summary>
        /// Kept with auto-kill off so later shows restart the same sequence instead of building a
        /// new one.
        /// </summary>
        private Sequence _sequenceIn;
        private Sequence _sequenceOut;


        // tips节点
        public Transform BossTips;
        public Image bossImg;
        public Image bossTipsBg;
        public Text FinalTxt;
        public override void OnLoad()
        {
            base.OnLoad();
            // The view's root is parented under the middle layer transform supplied by
            // UIViewManager.
            Transform tranRoot = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_MID);
            CreateView("GameUI/BattleView", tranRoot);
        }

        public override void OnInit()
        {
            base.OnInit();
            Transform tranRoot = Root.transform;
            // Every reference is looked up by child path here, replacing whatever the serialized
            // fields held, so renaming a child in the prefab breaks this lookup.
            TranSound = tranRoot.Find("TranSound") as RectTransform;
            BtnSound = TranSound.Find("BtnSound").GetComponent<Button>();
            BtnNoSound = TranSound.Find("BtnNoSound").GetComponent<Button>();
            TranLevel = tranRoot.Find("TranLevel") as RectTransform;
            TxtProgress = tranRoot.Find("TranProgress/TxtProgress").GetComponent<Text>();
            AnimWidgetProgress = tranRoot.Find("TranProgress").GetComponent<AnimatorWidget>();
            ImgProgress = tranRoot.Find("TranProgress/TranProgress/ImgProgress");
            TxtCurCoin = tranRoot.Find("TranProgress/TxtCurCoin").GetComponent<Text>();
            TranCoin = tranRoot.Find("TranProgress/TxtCurCoin/ImgCoin");
            ImgMark_0 = tranRoot.Find("ImgMark_0").GetComponent<Image>();
            ImgMark_1 = tranRoot.Find("ImgMark_1").GetComponent<Image>();
            BossTips = tranRoot.Find("BossTips") as RectTransform;
            bossImg = BossTips.Find("img").GetComponent<Image>();
            bossTipsBg = BossTips.Find("bosstips").GetComponent<Image>();
            FinalTxt= BossTips.Find("FinalTxt").GetComponent<Text>();

            // The level strip has four slots, ImgLevel0 to ImgLevel3, each holding a TxtLevel text
            // and a Tou boss icon.
            TxtLevels = new Text[4];
            BossTou = new Image[4];
            for (int i = 0; i < TxtLevels.Length; i++)
            {
                TxtLevels[i] = TranLevel.Find(string.Format("ImgLevel{0}/TxtLevel", i)).GetComponent<Text>();
                BossTou[i] = TranLevel.Find(string.Format("ImgLevel{0}/Tou", i)).GetComponent<Image>();
            }
            AnimWidgetLevel = TranLevel.GetComponent<AnimatorWidget>();

            UIItemIconContent = tranRoot.Find("TranItemIcon").GetComponent<UIItemIcon>();

            // Registration comes last because the mediator's OnRegister reads BtnSound, BtnNoSound
            // and TranCoin, which must already be assigned.
            ApplicationFacade.Instance.RegisterMediator(new BattleViewMediator("BATTLE", this));
        }

        public override void OnRegister()
        {
            base.OnRegister();
            
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("BATTLE");
        }

        public override void OnShow(System.Action callback = null)
        {
            base.OnShow();
            // Created once and then restarted on later shows; the completion handler is reassigned
            // each time so it calls the newest callback.
            if (_sequenceIn == null)
            {
                _sequenceIn = DOTween.Sequence();
                _sequenceIn.SetAutoKill(false);
                _sequenceIn.Play();
            }
            else
            {
                _sequenceIn.Restart();
            }
            _sequenceIn.onComplete = () =>
            {
                if (callback != null)
                {
                    callback();
                }
            };
        }

        public override void OnHide(System.Action callback = null)
        {
            // A fresh sequence per hide; its completion runs the caller's callback first and only
            // then the base hide.
            Sequence seq = DOTween.Sequence();
            seq.onComplete = ()=>
            {
               if(callback!=null)
                {
                    callback();
                }
               base.OnHide(null);
            };
            seq.Play();
        }
    }
}
