/*
 * Lets a tester edit live game values. On registration it fills the panel's inputs from
 * GameGlobalData and the loaded JSON tables, and each Enter button parses those inputs back into
 * the same places. The angle panel changes values in memory only. The weapon and level panels also
 * save to PlayerPrefs and then send GAME_MAIN through RefreshGame. Menu buttons switch which panel
 * is visible, and each Enter returns to the main menu.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;

namespace jalvoLia
{
    public class TestViewMediator : Mediator
    {
        public TestViewMediator(string name, TestView viewComponent) : base(name, viewComponent)
        {
        }

        private TestView View { get { return (TestView)ViewComponent; } }

        public override void OnRegister()
        {
            base.OnRegister();
            // Inputs are filled once here. The weapon panel is refilled later only when InitWeapon
            // runs again after a level preset.
            View.txtVersions.text = Application.version;
            View.btnEnter.onClick.AddListener(OnClickEnter);
            View.btnClose.onClick.AddListener(OnClickClose);
            View.btnVenomAngle.onClick.AddListener(OnClickVenomAngle);
            View.btnWeapon.onClick.AddListener(OnClickWeapon);
            View.btnLevel.onClick.AddListener(OnClickLevel);
            View.btnEnterAngle.onClick.AddListener(OnClickEnterAngle);
            View.btnEnterWeapon.onClick.AddListener(OnClickEnterWeapon);
            View.btnEnterLevel.onClick.AddListener(OnClickEnterLevel);
            InitVenomAngle();
            InitWeapon();
            InitLevel();
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        private void InitVenomAngle()
        {
            // Values come in min/max pairs for the back, init, divide and green-ball angles, and
            // OnClickEnterAngle reads the inputs in this same order.
            int[] vs = new int[8]{
                GameGlobalData.BarrierBackAngleMin, GameGlobalData.BarrierBackAngleMax,
                GameGlobalData.BarrierInitAngleMin, GameGlobalData.BarrierInitAngleMax,
                GameGlobalData.BarrierDivideAngleMin, GameGlobalData.BarrierDivideAngleMax,
                GameGlobalData.BarrierGreenBallAngleMin, GameGlobalData.BarrierGreenBallAngleMax
            };
            for (int i = 0; i < View.inputAngleParams.Length; i++)
            {
                View.inputAngleParams[i].text = vs[i].ToString();
            }
            InitDropVenom();
        }

        private void InitDropVenom()
        {
            var vms = Singleton<GameJson>.Instance.VenomJson;
            // Options are rebuilt from the venom table, so a dropdown index equals a table index.
            // OnDropVenomChanged and OnClickEnterAngle depend on that.
            View.dropVenom.options.Clear();
            for (int i = 0; i < vms.Length; i++)
            {
                Dropdown.OptionData temp = new Dropdown.OptionData();
                temp.text = vms[i].Name;
                View.dropVenom.options.Add(temp);
            }
            View.inputPropertyParams[0].text = vms[View.dropVenom.value].MoveSpeed.ToString();
            View.dropVenom.onValueChanged.AddListener(OnDropVenomChanged);
        }

        private void InitWeapon()
        {
            int weaponAttr1 = -1;
            int weaponAttr2 = -1;
            // WeaponLevels holds two slots per weapon, at WeaponID * 2 and WeaponID * 2 + 1, so
            // weapon 3 uses slots 6 and 7. With a negative weapon ID, both fields show -1.
            if (GameGlobalData.WeaponID >= 0)
            {
                weaponAttr1 = GameGlobalData.WeaponLevels[GameGlobalData.WeaponID * 2];
                weaponAttr2 = GameGlobalData.WeaponLevels[GameGlobalData.WeaponID * 2 + 1];
            }
            // The last weapon field edits the first common-table value, shown truncated to an
            // integer.
            int maxLevelUseRate = (int)Singleton<GameJson>.Instance.CommonJson[0].Value;
            int[] vs = new int[8]{
                GameGlobalData.FireSpeedLevel, GameGlobalData.FirePowerLevel,
                GameGlobalData.WeaponID, weaponAttr1, weaponAttr2,
                GameGlobalData.CoinCountLevel,GameGlobalData.CoinOffLineLevel,maxLevelUseRate
            };
            for (int i = 0; i < View.inputWeaponParams.Length; i++)
            {
                View.inputWeaponParams[i].text = vs[i].ToString();
            }
        }

        private void InitLevel()
        {
            // The level field is 1-based for the tester, while CurLevel is 0-based.
            View.inputLevelParams[0].text = (GameGlobalData.CurLevel + 1).ToString();
            View.inputGoldParams[0].text = GameGlobalData.CurCoin.ToString();
        }

        private void OnClickEnter()
        {
            View.tranMain.gameObject.SetActive(true);
        }

        private void OnClickClose()
        {
            View.tranMain.gameObject.SetActive(false);
        }

        private void OnClickVenomAngle()
        {
            View.tranMain.gameObject.SetActive(false);
            View.tranVenomAngle.gameObject.SetActive(true);
        }

        private void OnClickWeapon()
        {
            View.tranMain.gameObject.SetActive(false);
            View.tranWeapon.gameObject.SetActive(true);
        }

        private void OnClickLevel()
        {
            View.tranMain.gameObject.SetActive(false);
            View.tranLevel.gameObject.SetActive(true);
        }

        private void OnDropVenomChanged(int value)
        {
            var vms = Singleton<GameJson>.Instance.VenomJson;
            View.inputPropertyParams[0].text = vms[value].MoveSpeed.ToString();
        }

        private void OnClickEnterAngle()
        {
            // int.Parse throws on empty or non-numeric text. These angle values change in memory
            // only and are not written to PlayerPrefs.
            GameGlobalData.BarrierBackAngleMin = int.Parse(View.inputAngleParams[0].text);
            GameGlobalData.BarrierBackAngleMax = int.Parse(View.inputAngleParams[1].text);
            GameGlobalData.BarrierInitAngleMin = int.Parse(View.inputAngleParams[2].text);
            GameGlobalData.BarrierInitAngleMax = int.Parse(View.inputAngleParams[3].text);
            GameGlobalData.BarrierDivideAngleMin = int.Parse(View.inputAngleParams[4].text);
            GameGlobalData.BarrierDivideAngleMax = int.Parse(View.inputAngleParams[5].text);
            GameGlobalData.BarrierGreenBallAngleMin = int.Parse(View.inputAngleParams[6].text);
            GameGlobalData.BarrierGreenBallAngleMax = int.Parse(View.inputAngleParams[7].text);

            var vms = Singleton<GameJson>.Instance.VenomJson;
            // The edited move speed goes to whichever venom the dropdown currently selects.
            vms[View.dropVenom.value].MoveSpeed = double.Parse(View.inputPropertyParams[0].text);

            View.tranMain.gameObject.SetActive(true);
            View.tranVenomAngle.gameObject.SetActive(false);
        }

        private void OnClickEnterWeapon()
        {
            GameGlobalData.FireSpeedLevel = int.Parse(View.inputWeaponParams[0].text);
            PlayerPrefs.SetInt("FireSpeedLevel", GameGlobalData.FireSpeedLevel);

            GameGlobalData.FirePowerLevel = int.Parse(View.inputWeaponParams[1].text);
            PlayerPrefs.SetInt("FirePowerLevel", GameGlobalData.FirePowerLevel);

            int weaponID = int.Parse(View.inputWeaponParams[2].text);
            // A negative weapon ID leaves the weapon and its levels untouched. Otherwise negative
            // levels are raised to 0 and saved under WeaponLevel_ plus the slot index, so weapon 2
            // writes WeaponLevel_4 and WeaponLevel_5.
            if (weaponID >= 0)
            {
                GameGlobalData.PreWeaponID = weaponID;
                GameGlobalData.SetWeaponID(weaponID, true);
                int weaponAttr1 = int.Parse(View.inputWeaponParams[3].text);
                weaponAttr1 = weaponAttr1 >= 0 ? weaponAttr1 : 0;
                int weaponAttr2 = int.Parse(View.inputWeaponParams[4].text);
                weaponAttr2 = weaponAttr2 >= 0 ? weaponAttr2 : 0;

                int index1 = weaponID * 2;
                int index2 = weaponID * 2 + 1;
                GameGlobalData.WeaponLevels[index1] = weaponAttr1;
                PlayerPrefs.SetInt("WeaponLevel_" + index1, GameGlobalData.WeaponLevels[index1]);
                GameGlobalData.WeaponLevels[index2] = weaponAttr2;
                PlayerPrefs.SetInt("WeaponLevel_" + index2, GameGlobalData.WeaponLevels[index2]);
                Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
            }

            GameGlobalData.CoinCountLevel = int.Parse(View.inputWeaponParams[5].text);
            PlayerPrefs.SetInt("CoinCountLevel", GameGlobalData.CoinCountLevel);

            GameGlobalData.CoinOffLineLevel = int.Parse(View.inputWeaponParams[6].text);
            PlayerPrefs.SetInt("CoinOffLineLevel", GameGlobalData.CoinOffLineLevel);

            // Kept in memory only, as no PlayerPrefs key is written for this value.
            Singleton<GameJson>.Instance.CommonJson[0].Value = int.Parse(View.inputWeaponParams[7].text);

            View.tranMain.gameObject.SetActive(true);
            View.tranWeapon.gameObject.SetActive(false);

            RefreshGame();
        }

        private void OnClickEnterLevel()
        {
            // Turns the 1-based input back into a 0-based level and clamps it to the preset table.
            // With 30 rows, input 1 gives 0 and input 99 gives 29.
            GameGlobalData.CurLevel = Mathf.Clamp(int.Parse(View.inputLevelParams[0].text) - 1, 0, Singleton<GameJson>.Instance.TestWeaponJson.Length - 1);
            PlayerPrefs.SetInt("CurLevel", GameGlobalData.CurLevel);

            // A player without a weapon is given weapon 0 before the preset is applied.
            if (GameGlobalData.WeaponID < 0)
            {
                GameGlobalData.SetWeaponID(0, true);
                Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
            }
            int coins = int.Parse(View.inputGoldParams[0].text);
            GameGlobalData.SetCurCoin(coins);

            // The clamped level picks one preset row. It overwrites fire speed, fire power, the
            // current weapon's two level slots and the coin-count level, each also saved to
            // PlayerPrefs. The slots take WeaponLevel and Power, with negatives raised to 0.
            var twss = Singleton<GameJson>.Instance.TestWeaponJson;
            TestWeaponStruct tws = twss[GameGlobalData.CurLevel];
            GameGlobalData.FireSpeedLevel = tws.Speed;
            PlayerPrefs.SetInt("FireSpeedLevel", GameGlobalData.FireSpeedLevel);

            GameGlobalData.FirePowerLevel = tws.Power;
            PlayerPrefs.SetInt("FirePowerLevel", GameGlobalData.FirePowerLevel);

            int weaponID = GameGlobalData.WeaponID;
            if (weaponID >= 0)
            {
                GameGlobalData.SetWeaponID(weaponID, true);
                int weaponAttr1 = tws.WeaponLevel;
                weaponAttr1 = weaponAttr1 >= 0 ? weaponAttr1 : 0;
                int weaponAttr2 = tws.Power;
                weaponAttr2 = weaponAttr2 >= 0 ? weaponAttr2 : 0;

                int index1 = weaponID * 2;
                int index2 = weaponID * 2 + 1;
                GameGlobalData.WeaponLevels[index1] = weaponAttr1;
                PlayerPrefs.SetInt("WeaponLevel_" + index1, GameGlobalData.WeaponLevels[index1]);

                GameGlobalData.WeaponLevels[index2] = weaponAttr2;
                PlayerPrefs.SetInt("WeaponLevel_" + index2, GameGlobalData.WeaponLevels[index2]);
                Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
            }

            GameGlobalData.PreWeaponID = GameGlobalData.WeaponID;

            GameGlobalData.CoinCountLevel = tws.Coin;
            PlayerPrefs.SetInt("CoinCountLevel", GameGlobalData.CoinCountLevel);

            // Reloads global data into the weapon panel so it shows the preset just applied.
            InitWeapon();

            View.tranMain.gameObject.SetActive(true);
            View.tranLevel.gameObject.SetActive(false);

            RefreshGame();
        }

        /// <summary>
        /// Sets the game state to Result, then sends GAME_MAIN. Both the weapon and level panels
        /// call this after saving.
        /// </summary>
        private void RefreshGame()
        {
            GameGlobalData.GameState = GameState.Result;
            SendNotification("GAME_MAIN");
        }
    }
}
