/*
 * Sets up and animates an upgrade panel. OnLoad creates the "GameUI/PropertyView" view on a UI
 * layer. OnInit looks up child objects by fixed path names, fills the public fields, and registers
 * a mediator under the key "PROPERTY", which OnRemove removes again. OnShow and OnHide slide the
 * property strip in and out with DOTween sequences. Each sequence is built on first use and
 * restarted after that, and OnHide waits for its animation to finish before it calls the base
 * hide.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class PropertyView : UIView
    {
        public RectTransform tranProperty;
        public Transform[] tranUpGradeTips;
        public Button[] btnPropertys;
        public Image[] imgWeapons;
        public RectTransform rectTranFreeTip;
        public Button btnSelcet;
        public GameObject objLock;
        public GameObject objNewWeaponTip;
        /// <summary>
        /// Set once in OnInit from the first property button's world position at that moment. It
        /// does not change if the layout moves later.
        /// </summary>
        public Vector3 mainPropertyPos;
        public RectTransform tranMain;
        public Button[] btnMainUpGrades;
        public Text[] txtMainUpGradeCosts;
        public Image[] imgMainUpGradeIcons;
        public Text[] txtMainUpGradeTitles;
        public Text[] txtMainLevels;
        public RectTransform tranWeapon;
        public RectTransform tranListParent;
        public Button[] btnWeaponUpGrades;
        public Text[] txtWeaponUpGradeCosts;
        public Image[] imgWeaponUpGradeIcons;
        public Text[] txtWeaponUpGradeTitles;
        public Text[] txtWeaponLevels;
        public GameObject objMaxWeapon;
        public Text txtContent;
        public RectTransform tranCoin;
        public Button[] btnCoinUpGrades;
        public Text[] txtCoinUpGradeCosts;
        public Image[] imgCoinUpGradeIcons;
        public Text[] txtCoinUpGradeTitles;
        public Text[] txtCoinLevels;

        /// <summary>
        /// Both sequences are built lazily and marked SetAutoKill(false), so later shows and hides
        /// can restart them instead of building new ones.
        /// </summary>
        private Sequence _sequenceIn;
        private Sequence _sequenceOut;

        public override void OnLoad()
        {
            base.OnLoad();
            CreateView("GameUI/PropertyView", Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SHORTEST));
        }

        public override void OnInit()
        {
            base.OnInit();
            Transform root = Root.transform;
            btnSelcet = root.Find("BtnSelect").GetComponent<Button>();
            tranProperty = root.Find("TranProperty") as RectTransform;
            // Three property buttons, each with an ImgTip child stored at the same index.
            // Transform.Find returns null for a missing child, so a renamed child makes the
            // GetComponent call throw.
            btnPropertys = new Button[3];
            tranUpGradeTips = new Transform[3];
            for (int i = 0; i < btnPropertys.Length; i++)
            {
                btnPropertys[i] = tranProperty.Find("BtnProperty" + i).GetComponent<Button>();
                tranUpGradeTips[i] = btnPropertys[i].transform.Find("ImgTip");
            }
            // Read right after the buttons are found, before any show animation has moved the
            // strip.
            mainPropertyPos = btnPropertys[0].transform.position;
            imgWeapons = new Image[2];
            for (int i = 0; i < imgWeapons.Length; i++)
            {
                // Both weapon icons sit under BtnProperty1, so the second property button is the
                // one that shows weapon images.
                imgWeapons[i] = tranProperty.Find("BtnProperty1/ImgIcon" + i).GetComponent<Image>();
            }
            rectTranFreeTip = tranProperty.Find("ImgFreeFrame") as RectTransform;
            objLock = tranProperty.Find("ImgLock").gameObject;
            objNewWeaponTip = tranProperty.Find("ImgUnTip").gameObject;

            // The main, coin and weapon panels share one child layout. BtnProperty0 and
            // BtnProperty1 each hold ImgIcon/TxtCost, and TxtProperty and TxtPropertyLevel sit
            // directly under the panel. So index i in each group of arrays lines up a button with
            // its icon, cost, title and level text.
            tranMain = root.Find("TranMain") as RectTransform;
            btnMainUpGrades = new Button[2];
            txtMainUpGradeCosts = new Text[2];
            txtMainUpGradeTitles = new Text[2];
            txtMainLevels = new Text[2];
            imgMainUpGradeIcons = new Image[2];
            for (int i = 0; i < btnMainUpGrades.Length; i++)
            {
                btnMainUpGrades[i] = tranMain.Find("BtnProperty" + i).GetComponent<Button>();
                imgMainUpGradeIcons[i] = btnMainUpGrades[i].transform.Find("ImgIcon").GetComponent<Image>();
                txtMainUpGradeCosts[i] = imgMainUpGradeIcons[i].transform.Find("TxtCost").GetComponent<Text>();
                txtMainUpGradeTitles[i] = tranMain.Find("TxtProperty" + i).GetComponent<Text>();
                txtMainLevels[i] = tranMain.Find("TxtPropertyLevel" + i).GetComponent<Text>();
            }
            tranCoin = root.Find("TranCoin") as RectTransform;
            btnCoinUpGrades = new Button[2];
            txtCoinUpGradeCosts = new Text[2];
            txtCoinUpGradeTitles = new Text[2];
            txtCoinLevels = new Text[2];
            imgCoinUpGradeIcons = new Image[2];
            for (int i = 0; i < btnCoinUpGrades.Length; i++)
            {
                btnCoinUpGrades[i] = tranCoin.Find("BtnProperty" + i).GetComponent<Button>();
                imgCoinUpGradeIcons[i] = btnCoinUpGrades[i].transform.Find("ImgIcon").GetComponent<Image>();
                txtCoinUpGradeCosts[i] = imgCoinUpGradeIcons[i].transform.Find("TxtCost").GetComponent<Text>();
                txtCoinUpGradeTitles[i] = tranCoin.Find("TxtProperty" + i).GetComponent<Text>();
                txtCoinLevels[i] = tranCoin.Find("TxtPropertyLevel" + i).GetComponent<Text>();
            }
            tranWeapon = root.Find("TranWeapon") as RectTransform;
            // Content object of the weapon scroll view, the parent for list entries.
            tranListParent = tranWeapon.Find("SlvWeapon/Viewport/Content") as RectTransform;
            btnWeaponUpGrades = new Button[2];
            txtWeaponUpGradeCosts = new Text[2];
            txtWeaponUpGradeTitles = new Text[2];
            txtWeaponLevels = new Text[2];
            imgWeaponUpGradeIcons = new Image[2];
            for (int i = 0; i < btnWeaponUpGrades.Length; i++)
            {
                btnWeaponUpGrades[i] = tranWeapon.Find("BtnProperty" + i).GetComponent<Button>();
                imgWeaponUpGradeIcons[i] = btnWeaponUpGrades[i].transform.Find("ImgIcon").GetComponent<Image>();
                txtWeaponUpGradeCosts[i] = imgWeaponUpGradeIcons[i].transform.Find("TxtCost").GetComponent<Text>();
                txtWeaponUpGradeTitles[i] = tranWeapon.Find("TxtProperty" + i).GetComponent<Text>();
                txtWeaponLevels[i] = tranWeapon.Find("TxtPropertyLevel" + i).GetComponent<Text>();
            }
            objMaxWeapon = tranWeapon.Find("ImgMaxWeaponTip").gameObject;
            // The text is looked up under a second ImgMaxWeaponTip nested inside the one just
            // found.
            txtContent = objMaxWeapon.transform.Find("ImgMaxWeaponTip/TxtContent").GetComponent<Text>();
            // Runs after every lookup, so the mediator receives a view whose fields are already
            // set. The "PROPERTY" key must match the one OnRemove passes to RemoveMediator.
            ApplicationFacade.Instance.RegisterMediator(new PropertyViewMediator("PROPERTY", this));
        }
        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("PROPERTY");
        }

        public override void OnShow(Action callback = null)
        {
            // The base call gets null so that the caller's callback runs only when the slide-in
            // ends, through onComplete below.
            base.OnShow(null);
            if (_sequenceIn == null)
            {
                _sequenceIn = DOTween.Sequence();
                // The tween is inserted at time 0, so it starts as soon as the sequence plays.
                _sequenceIn.Insert(0, tranProperty.SetDOAnchorPosIn(0, -300, 1, 0));
                _sequenceIn.SetAutoKill(false);
                _sequenceIn.Play();
            }
            else
            {
                // Replays the kept sequence from its start. This works because auto-kill was
                // turned off.
                _sequenceIn.Restart();
            }
            // Reassigned on every show, so only the most recent callback runs and any earlier one
            // is dropped.
            _sequenceIn.onComplete = () =>
            {
                if (callback != null)
                    callback();
            };
        }
        public override void OnHide(Action callback = null)
        {
            // The three sub-panels are turned off at once, before the slide-out begins.
            tranMain.gameObject.SetActive(false);
            tranWeapon.gameObject.SetActive(false);
            tranCoin.gameObject.SetActive(false);
            if (_sequenceOut == null)
            {
                _sequenceOut = DOTween.Sequence();
                _sequenceOut.Insert(0, tranProperty.SetDOAnchorPosOut(0, -300, 1, 0));
                _sequenceOut.SetAutoKill(false);
                _sequenceOut.Play();
            }
            else
            {
                // Replays the kept out-sequence from its start.
                _sequenceOut.Restart();
            }
            _sequenceOut.onComplete = () =>
            {
                // The base hide is deferred until the slide-out completes, and the caller's
                // callback runs after it.
                base.OnHide(null);
                if (callback != null)
                    callback();
            };
        }


    }
}
