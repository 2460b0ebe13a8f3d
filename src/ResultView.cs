/*
 * Builds the end-of-round screen. OnLoad creates the GameUI/ResultView prefab on the short UI
 * layer. OnInit then finds the revive panel, the result panel, the pass panel with its two reward
 * buttons and tip bubble, and the coin counter, each by child path. After these public fields are
 * filled, OnInit registers a ResultViewMediator under the name RESULT, and that mediator drives
 * all behaviour through them. OnRemove unregisters that same name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class ResultView : UIView
    {
        public Transform TranContinue;
        public Button BtnContinue;
        public Button BtnAgain;
        public CanvasGroup CGAgain;
        public Text TxtTime;

        public Transform TranResult;

        public Transform TranPass;
        public Button BtnGetReward;
        public Button BtnGetAdReward;
        public Text TxtReward;
        public Text TxtAdReward;

        public Transform TranCoin;
        public Transform TranImgCoin;
        public Text TxtCoin;
        public Text TxtCleanTip;
        public Text TxtTips;
        public Image TxtTipsImg;

        public override void OnLoad()
        {
            base.OnLoad();
            var layer = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SHORT);
            CreateView("GameUI/ResultView", layer);
        }

        public override void OnInit()
        {
            base.OnInit();
            var root = Root.transform;
            TranContinue = root.Find("TranContinue");
            // Each lookup uses a fixed child path. Transform.Find returns null when a path no
            // longer matches the prefab, and the GetComponent call that follows then throws.
            TxtTime = TranContinue.Find("BtnContinue/TxtTime").GetComponent<Text>();
            BtnContinue = TranContinue.Find("BtnContinue").GetComponent<Button>();
            BtnAgain = TranContinue.Find("BtnAgain").GetComponent<Button>();
            CGAgain = BtnAgain.GetComponent<CanvasGroup>();

            TranResult = root.Find("TranResult");

            TranPass = root.Find("TranPass");
            BtnGetReward = TranPass.Find("BtnGetReward").GetComponent<Button>();
            BtnGetAdReward = TranPass.Find("BtnGetAdReward").GetComponent<Button>();
            TxtTips = TranPass.Find("Image/TxtTips").GetComponent<Text>();
            TxtTipsImg = TranPass.Find("Image").GetComponent<Image>();
            TxtReward = BtnGetReward.transform.Find("TxtContent").GetComponent<Text>();
            TxtAdReward = BtnGetAdReward.transform.Find("TxtContent").GetComponent<Text>();
            TxtCleanTip = TranPass.Find("TxtCleanTip").GetComponent<Text>();

            TranCoin = root.Find("TranCoin");
            TxtCoin = TranCoin.Find("TxtCoin").GetComponent<Text>();
            TranImgCoin = TranCoin.Find("ImgIcon");

            // Registration comes last because the mediator's OnRegister at once attaches listeners
            // to these buttons and reads TranImgCoin's position.
            ApplicationFacade.Instance.RegisterMediator(new ResultViewMediator("RESULT", this));
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("RESULT");
        }
    }
}
