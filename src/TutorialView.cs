/*
 * Runs the tutorial overlay. The view loads its prefab into the shortest UI layer, finds its child
 * transforms and registers a PureMVC mediator named "TUTORIAL", which OnRemove removes again. The
 * mediator handles three tutorial notifications. For the two upgrade steps it clones the real
 * button onto the overlay, hides the original, and moves the tip and finger near the button.
 * Clicking the clone fires the original's click, destroys the clone, shows the original again and
 * advances the tutorial state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using jalvoLia;
using PureMVC.Patterns;
using System.Collections.Generic;

namespace jalvoLia
{
    public class TutorialView : UIView
    {
        public RectTransform rectTranBg;
        public RectTransform rectTranFinger;
        public RectTransform rectTranTip;
        public Transform tranGamingTip;
        public RectTransform tranPlane;

        public Text txtTip;
        // Use this for initialization
        public override void OnLoad() {
            base.OnLoad();

            Transform parent = UIViewManager.Instance.GetLayerTran(UIViewManager.LAYER_SHORTEST);
            CreateView("GameUI/TutorialView", parent);
        }

        public override void OnInit() {            
            base.OnInit();

            // OnInit needs the Root created in OnLoad; each Find path must match the prefab, or
            // the field stays null and later lookups such as TxtTip throw.
            Transform tran = Root.transform;
            tranGamingTip = tran.Find("TranGamingTip");            
            rectTranBg = tran.Find("ImgBg") as RectTransform;            
            rectTranFinger = tran.Find("TranFinger") as RectTransform;
            rectTranTip = tran.Find("ImgTip") as RectTransform;
            txtTip = rectTranTip.Find("TxtTip").GetComponent<Text> ();
            tranPlane = tranGamingTip.Find("ImgMark/ImgPlane") as RectTransform;
            
            // This name must match the one passed to RemoveMediator in OnRemove, or the mediator
            // stays registered.
            ApplicationFacade.Instance.RegisterMediator(new TutorialViewMediator("TUTORIAL", this));
        }   

        public override void OnRegister() {
            base.OnRegister();
        }

        public override void OnRemove() {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("TUTORIAL");
        }
    }

    public class TutorialViewMediator : Mediator
    {
        public TutorialViewMediator(string name, TutorialView viewComponent) : base(name, viewComponent){}

        private TutorialView View{
            get { return (TutorialView)ViewComponent; }
        }

        public override void OnRegister() {
            base.OnRegister();
        }                

        public override void OnRemove() {
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests() {
            List<string> nameList = new List<string>();           
            nameList.Add ("TUTORIAL_GAMING_TIP");
            nameList.Add ("TUTORIAL_OPEN_UPGAREDVIEW");
            nameList.Add ("TUTORIAL_UPGARED_POWER");
            return nameList;
        }
                
        public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
            switch (notification.Name) {
                case "TUTORIAL_GAMING_TIP":
                    // This notification is subscribed to but triggers nothing.
                    break;
                case "TUTORIAL_OPEN_UPGAREDVIEW":
                    // Body must be an object array with the button at 0 and its world position as
                    // a boxed Vector3 at 1; the unboxing cast throws on anything else.
                    object[] param = notification.Body as object[];
                    var btn = param[0] as Button;
                    var btnPos = (Vector3)param[1];

                    OpenUpGardeView(btn, btnPos);
                    // Offsets are world units from the button: the tip goes 3 right and 3.5 up,
                    // the finger 2.5 straight up. SetTip takes a Vector2, so the tip's z becomes
                    // 0.
                    SetTip("The main weapon can be upgraded", btnPos + new Vector3(3f, 3.5f, 0));
                    View.rectTranFinger.position = btnPos + new Vector3(0, 2.5f, 0f);

                    break;
                case "TUTORIAL_UPGARED_POWER":
                    // Here Body is the button itself, and its current position stands in for the
                    // separate position the previous step receives.
                    var btn0 = notification.Body as Button;
                    var btnPos0 = btn0.transform.position;
                    UpGardePower(btn0);
                    // Tip goes 3 left and 4 up, finger 1.6 above the button.
                    SetTip("Click here to upgrade your firepower", btnPos0 + new Vector3(-3f, 4, 0));
                    View.rectTranFinger.position = btnPos0 + new Vector3(0, 1.6f, 0);
                    break;
            }
        }

        private void OpenUpGardeView(Button btn, Vector3 pos) {
            Button copy = GameObject.Instantiate(btn);
            // SetParent appends the clone as the last child of the overlay root, so it draws over
            // the overlay's other children.
            copy.transform.SetParent(View.Root.transform);
            copy.transform.position = pos;
            // Order matters: the real click runs first, then the clone goes away, and DisPower is
            // stored before TUTORIAL_SET_STEP is sent, so handlers of that notification read the
            // new step.
            copy.onClick.AddListener(() => {
                btn.onClick.Invoke();
                GameObject.DestroyImmediate(copy.gameObject);
                btn.gameObject.SetActive(true);
                GameGlobalData.TutorialState = (int)TutorialType.DisPower;
                SendNotification(NotificationName.TUTORIAL_SET_STEP);
            });

            // Hiding the original leaves only the clone visible at that spot.
            btn.gameObject.SetActive(false);
        }

        private void UpGardePower(Button btn) {
            Button copy = GameObject.Instantiate(btn);
            copy.transform.SetParent(View.Root.transform);
            copy.transform.position = btn.transform.position;
            copy.onClick.AddListener (() => {
                btn.onClick.Invoke();
                GameObject.DestroyImmediate(copy.gameObject);
                btn.gameObject.SetActive(true);  
                // Last step: records Finish and hides the tutorial view.
                GameGlobalData.SetTutorialStat(TutorialType.Finish);
                UIViewManager.Instance.HideView(UINameConst.TUTORIAL_VIEW);
            });

            btn.gameObject.SetActive(false);
        }

        private void SetTip(string tip, Vector2 pos) {            
            View.txtTip.text = tip; 
            // The text's parent is the tip image found in OnInit, so the whole tip box moves, not
            // only the label.
            View.txtTip.transform.parent.position = pos;            
        }
    }
}
