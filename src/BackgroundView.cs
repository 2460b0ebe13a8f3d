/*
 * Builds the background UI view on the background layer, caches its background image and ties the
 * view to a mediator registered on the application facade.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class BackgroundView : UIView
    {
        public RectTransform[] TranBgs;
        public RawImage RImgBg;
        public override void OnLoad()
        {
            base.OnLoad();
            Transform tranLayer = Singleton<UIViewManager>.Instance.GetLayerTran((int)BaseLayerEnum.BG);
            CreateView("GameUI/BackgroundView", tranLayer);

        }
        public override void OnInit()
        {
            base.OnInit();
           
            Transform root = Root.transform;
            // Only one background slot exists. Children are found by the names TranBg0, TranBg1
            // and so on, so the view needs a TranBg0 child that carries a RawImage.
            TranBgs = new RectTransform[1];
            for (int i = 0; i < TranBgs.Length; i++)
            {
                TranBgs[i] = root.Find("TranBg" + i) as RectTransform;
            }
     
            RImgBg = TranBgs[0].GetComponent<RawImage>();

            ApplicationFacade.Instance.RegisterMediator(new BackgroundViewMediator("BACKGROUND", this));

        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // The name must match the one used at registration in OnInit, or the mediator stays
            // registered.
            ApplicationFacade.Instance.RemoveMediator("BACKGROUND");
        }
    }
}
