/*
 * Builds the offline-reward dialog on the shortest UI layer. OnInit finds the reward panel, its
 * title, the two buttons and their cost labels, then registers a DialogViewMediator named "DIALOG"
 * that wires the buttons. OnRemove removes that mediator by the same name.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class DialogView : UIView
    {
        public Transform tranReward;
        public Button btnLeft;
        public Button btnRight;
        public Text txtTitle;
        public Text txtLeftCost;
        public Text txtRightCost;

        public override void OnLoad()
        {
            base.OnLoad();
            Transform layer = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SHORTEST);
            CreateView("GameUI/DialogView", layer);
        }

        public override void OnInit()
        {
            base.OnInit();

            Transform tran = Root.transform;
            // Every lookup below starts from the TranGetReward child, except the cost labels,
            // which are found under their own buttons.
            tranReward = tran.Find("TranGetReward");
            txtTitle = tranReward.Find("TxtTitle").GetComponent<Text>();
            btnLeft = tranReward.Find("BtnLeft").GetComponent<Button>();
            txtLeftCost = btnLeft.transform.Find("TxtCost").GetComponent<Text>();
            btnRight = tranReward.Find("BtnRight").GetComponent<Button>();
            txtRightCost = btnRight.transform.Find("TxtCost").GetComponent<Text>();

            // The mediator name must match the one OnRemove passes to RemoveMediator.
            ApplicationFacade.Instance.RegisterMediator(new DialogViewMediator("DIALOG", this));
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("DIALOG");
        }
    }
}
