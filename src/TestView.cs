/*
 * Builds a tuning panel from the GameUI/TestView prefab on the shortest UI layer. It holds a
 * version label and an entry button, a main menu with buttons to three sub-panels, and the input
 * fields those sub-panels edit. OnInit finds the four panel roots first, lets each OnInitTran
 * helper fill its own references, then registers TestViewMediator as TEST, which reads and writes
 * these fields; OnRemove unregisters it. The mediator reads the input arrays at fixed positions,
 * so the lengths set here must match it: 8 angle, 1 property, 8 weapon, 1 level and 1 gold.
 */
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class TestView : UIView
    {
        public Text txtVersions;
        public Button btnEnter;
        public Transform tranMain;
        public Transform tranVenomAngle;
        public Transform tranWeapon;
        public Transform tranLevel;

        public Button btnVenomAngle;
        public Button btnWeapon;
        public Button btnLevel;
        public Button btnClose;

        public InputField[] inputAngleParams;
        public InputField[] inputPropertyParams;
        public Button btnEnterAngle;
        public Dropdown dropVenom;

        public InputField[] inputWeaponParams;
        public Button btnEnterWeapon;

        public InputField[] inputLevelParams;
        public Button btnEnterLevel;

        public InputField[] inputGoldParams;//金币个数

        public override void OnLoad()
        {
            base.OnLoad();
            var layer = Singleton<UIViewManager>.Instance.GetLayerTran(UIViewManager.LAYER_SHORTEST);
            CreateView("GameUI/TestView", layer);
        }

        public override void OnInit()
        {
            base.OnInit();
            var root = Root.transform;
            this.txtVersions = root.Find("TxtVersions").GetComponent<Text>();
            this.btnEnter = root.Find("BtnEnter").GetComponent<Button>();

            this.tranVenomAngle = root.Find("TranVenomAngle");
            this.tranMain = root.Find("TranMain");
            this.tranWeapon = root.Find("TranWeapon");
            this.tranLevel = root.Find("TranLevel");

            // The helpers use tranMain, tranVenomAngle, tranWeapon and tranLevel, so the four Find
            // calls above must run first.
            OnInitTranMain();
            OnInitTranVenomAngle();
            OnInitTranWeapon();
            OnInitTranLevel();
            OnInitTranGold();
            // Registered after all references are set, because the mediator's OnRegister at once
            // fills these fields and attaches listeners.
            ApplicationFacade.Instance.RegisterMediator(new TestViewMediator("TEST", this));
        }

        public override void OnRegister()
        {
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            ApplicationFacade.Instance.RemoveMediator("TEST");
        }

        private void OnInitTranMain()
        {
            this.btnVenomAngle = this.tranMain.Find("BtnVenomAngle").GetComponent<Button>();
            this.btnWeapon = this.tranMain.Find("BtnWeapon").GetComponent<Button>();
            this.btnLevel = this.tranMain.Find("BtnLevel").GetComponent<Button>();
            this.btnClose = this.tranMain.Find("BtnClose").GetComponent<Button>();
        }

        private void OnInitTranVenomAngle()
        {
            this.btnEnterAngle = this.tranVenomAngle.Find("BtnEnter").GetComponent<Button>();
            this.inputAngleParams = new InputField[8];
            for (int i = 0; i < this.inputAngleParams.Length; i++)
            {
                // Fields are found by the child names InputField_0 to InputField_7, and array
                // index i maps to child i. The prefab's children must keep these names.
                this.inputAngleParams[i] = this.tranVenomAngle.Find("TranInputField/InputField_" + i).GetComponent<InputField>();
            }
            this.inputPropertyParams = new InputField[1];
            for (int i = 0; i < this.inputPropertyParams.Length; i++)
            {
                this.inputPropertyParams[i] = this.tranVenomAngle.Find("TranInputProperty/InputField_" + i).GetComponent<InputField>();
            }
            this.dropVenom = this.tranVenomAngle.Find("DropdownVenom").GetComponent<Dropdown>();
        }

        private void OnInitTranWeapon()
        {
            this.btnEnterWeapon = this.tranWeapon.Find("BtnEnter").GetComponent<Button>();
            this.inputWeaponParams = new InputField[8];
            for (int i = 0; i < this.inputWeaponParams.Length; i++)
            {
                this.inputWeaponParams[i] = this.tranWeapon.Find("TranInputField/InputField_" + i).GetComponent<InputField>();
            }
        }

        private void OnInitTranLevel()
        {
            this.btnEnterLevel = this.tranLevel.Find("BtnEnter").GetComponent<Button>();
            this.inputLevelParams = new InputField[1];
            for (int i = 0; i < this.inputLevelParams.Length; i++)
            {
                this.inputLevelParams[i] = this.tranLevel.Find("TranInputField/InputField_" + i).GetComponent<InputField>();
            }
        }

        private void OnInitTranGold()
        {
            this.inputGoldParams = new InputField[1];
            for (int i = 0; i < this.inputGoldParams.Length; i++)
            {
                // The gold field sits under the level panel, in TranGold, so it shows and hides
                // with that panel.
                this.inputGoldParams[i] = this.tranLevel.Find("TranGold/InputField_" + i).GetComponent<InputField>();
            }
        }
    }
}
