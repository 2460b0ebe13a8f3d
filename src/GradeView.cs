/*
 * Builds the rating dialog on the short UI layer. OnInit finds five star buttons named BtnStar0 to
 * BtnStar4, the exit and confirm buttons and the confirm label. It then registers a
 * GradeViewMediator under "GRADE", which OnRemove removes by the same name.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class GradeView : UIView
    {
        public Button[] btnStars;
        public Button btnExit;
        public Button btnConfirm;
        public Text txtContent;

        public override void OnLoad()
        {
            base.OnLoad();
            Transform layer = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SHORT);
            CreateView("GameUI/GradeView", layer);
        }

        public override void OnInit()
        {
            base.OnInit();

            Transform tr = Root.transform;
            // The size 5 and the BtnStar index names have to match the prefab's children.
            // GradeViewMediator treats this array length as a full rating.
            btnStars = new Button[5];
            for (int i = 0; i < 5; i++)
            {
                btnStars[i] = tr.Find("BtnStar" + i).GetComponent<Button>();
            }
            btnExit = tr.Find("BtnExit").GetComponent<Button>();
            btnConfirm = tr.Find("BtnConfirm").GetComponent<Button>();
            txtContent = btnConfirm.transform.Find("TxtContent").GetComponent<Text>();

            ApplicationFacade.Instance.RegisterMediator(new GradeViewMediator("GRADE", this));
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("GRADE");
        }
    }//UIView
}
