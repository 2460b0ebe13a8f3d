/*
 * Drives a three-tab upgrade panel: the main tab for fire rate and fire power, the weapon tab for
 * two stats of the selected weapon plus weapon choice, and the coin tab for coin value and daily
 * earning. OnRegister wires every button, loads the two sprite atlases and builds the weapon list;
 * it must run first, because the notification handlers and click handlers use those atlases and
 * items. The PROPERTY_INIT and PROPERTY_REFRESH_VIEW notifications redraw the labels, button
 * states and tip badges from GameGlobalData, which holds the coins, levels and weapon ids. An
 * upgrade click either sends a paid upgrade notification, or, when its row is the current
 * FreeUpGradeIndex, plays a rewarded video whose callback sends the free variant or a failure
 * notification. Shared fields carry state between these steps: _index is the open tab, _weaponID
 * the highlighted item, _propertyIndex the row waiting on a video, and _levelMaxs the caps that a
 * tab view sets before its buttons are styled.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.U2D;

namespace jalvoLia
{
    public class PropertyViewMediator : Mediator, IMediator
    {
        /// <summary>
        /// Sprite names looked up in _mainAtlas with GetSprite; the upgrade-button group gives the
        /// affordable, unaffordable and free-row backgrounds used by all three tabs.
        /// </summary>
        private const string UPGRADE_ACTIVE = "xiaoanniu-1";
        private const string UPGRADE_INACTIVE = "xiaoanniu-3";
        private const string UPGRADE_GREEN = "xiaoanniu-2";
        /// <summary>
        /// Tab background pairs; SetTabBtnState gives exactly one tab its select sprite, or none of
        /// them when no tab is open.
        /// </summary>
        private const string WEAPON_SELECT = "zhuanniu2-1";
        private const string WEAPON_UNSELECT = "zhuanniu2";
        private const string MAIN_SELECT = "zhuanniu1-1";
        private const string MAIN_UNSELECT = "zhuanniu1";

        private const string COIN_SELECT = "zhuanniu3-1";
        private const string COIN_UNSELECT = "zhuanniu3";

        /// <summary>
        /// Backgrounds for weapon list items: highlighted, plain, and locked (passed to SetLock
        /// with the unlock level).
        /// </summary>
        private const string WEAPON_ITEM_SELECT = "zhuanniukk02";
        private const string WEAPON_ITEM_UN_SELECT = "zhuanniukk01";
        private const string WEAPON_ITEM_LOCK = "zhuanniukk03";

        /// <summary>
        /// ADICON replaces COINICON on a row that can be upgraded free through a video; the two
        /// icons are also resized differently (97x56.5 versus 60x60).
        /// </summary>
        private const string ADICON = "ADStubiao";
        private const string COINICON = "zhuanniu3-0";

        /// <summary>
        /// Badge sprites for the tab tips: FREE_UPGRADE_TIP when a row of that tab is free,
        /// UPGRADE_TIP when coins cover a paid upgrade.
        /// </summary>
        private const string UPGRADE_TIP = "LUtubiao";
        private const string FREE_UPGRADE_TIP = "LUtubiao_2";

        /// <summary>
        /// Open tab: 0 main, 1 weapon, 2 coin, -1 when none is open. Clicking the open tab again or
        /// pressing the select button resets it to -1.
        /// </summary>
        private int _index = -1;
        // 当前武器id
        private int _weaponID = 0;

        /// <summary>
        /// Level caps per weapon stat, read by SetWeaponUpGradeBtnActive. SetMaxWeaponTabView fills
        /// it with LevelMax minus one in a new array, while SetNotMaxWeaponTabView points it at the
        /// table's own LevelMax array, so one of them must run before the buttons are styled.
        /// </summary>
        private int[] _levelMaxs;

        // 免费升级的索引
        private int _propertyIndex = 0;

        /// <summary>
        /// Holds one item per weapon table entry in table order, so a weapon id is used directly as
        /// the list index in SelectWeapon, SetWeaponLockState and SetMaxWeaponState.
        /// </summary>
        private List<UIWeaponItem> _itemList;

        /// <summary>
        /// Both atlases are loaded once in OnRegister; _weaponAtlas supplies weapon icons and
        /// _mainAtlas supplies every button, tab and badge sprite.
        /// </summary>
        private SpriteAtlas _weaponAtlas;
        private SpriteAtlas _mainAtlas;

        public PropertyViewMediator(string name, PropertyView viewComponent) : base(name, viewComponent)
        {
        }

        /// <summary>
        /// Typed access to the view component passed to the constructor; the cast throws if a
        /// different view type was registered.
        /// </summary>
        private PropertyView View
        {
            get { return (PropertyView)ViewComponent; }
        }

        /// <summary>
        /// One-time setup: listeners, atlases and the weapon list. Tab and button state is not
        /// drawn here; PROPERTY_INIT does that.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            // The select button closes the panel through OnClickSelect.
            View.btnSelcet.onClick.AddListener(OnClickSelect);

            // Property Tab View
            for (int i = 0; i < View.btnPropertys.Length; i++)
            {
                // The copy is needed because a C# for loop shares one variable across iterations;
                // capturing i itself would give every lambda the final value, btnPropertys.Length.
                var temp = i;
                View.btnPropertys[i].onClick.AddListener(() => { OnClickTab(temp); });
            }
            // Property Upgrade View
            for (int i = 0; i < View.btnMainUpGrades.Length; i++)
            {
                // The loop is bounded by btnMainUpGrades.Length but also indexes the weapon and
                // coin button arrays, so those arrays must be at least as long.
                var temp = i;
                View.btnMainUpGrades[i].onClick.AddListener(() => { OnClickMainUpGrade(temp); });
                View.btnWeaponUpGrades[i].onClick.AddListener(() => { OnClickWeaponUpGrade(temp); });
                View.btnCoinUpGrades[i].onClick.AddListener(() => { OnClickCoinUpGrade(temp); });
            }

            // 武器图集
            _weaponAtlas = Resources.Load<SpriteAtlas>("GameAtlas/WeaponAtlas");
            // Resources.Load returns null when no asset exists at the path, and every later
            // GetSprite call would then throw.
            _mainAtlas = Resources.Load<SpriteAtlas>("GameAtlas/MainAtlas");

            // 初始化武器选项
            var weapon = GameJson.Instance.WeaponJson;
            _itemList = new List<UIWeaponItem>();
            // Starts from the stored weapon id, which can be -1; SelectWeapon checks for that
            // before it resets the old highlight.
            _weaponID = GameGlobalData.WeaponID;
            // Open weapons come first and have their text cleared. The second loop creates the
            // locked ones, whose text is left for SetLock to fill with the unlock level.
            for (int i = 0; i < GameGlobalData.OpenWeaponCount; i++)
            {
                var item = ResLoadManager.Instance.ResLoad<UIWeaponItem>("GameUI/UIWeaponItem", false);
                item.SetParent(View.tranListParent);
                item.SetOnClick(OnClickWeaponSelect);
                item.SetIcon(_weaponAtlas.GetSprite(weapon[i].ImageName));
                // int.Parse throws a FormatException if a table ID is not a plain integer.
                item.ID = int.Parse(weapon[i].ID);
                item.TxtContent.text = string.Empty;
                _itemList.Add(item);
            }
            // 已经开启的武器放在列表前面
            for (int i = GameGlobalData.OpenWeaponCount; i < weapon.Length; i++)
            {
                // Same setup as the loop above, except the text is not cleared; with both loops
                // the list ends up with weapon.Length items when OpenWeaponCount does not exceed
                // it.
                var item = ResLoadManager.Instance.ResLoad<UIWeaponItem>("GameUI/UIWeaponItem", false);
                item.SetParent(View.tranListParent);
                item.SetOnClick(OnClickWeaponSelect);
                item.SetIcon(_weaponAtlas.GetSprite(weapon[i].ImageName));
                item.ID = int.Parse(weapon[i].ID);
                _itemList.Add(item);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        /// <summary>
        /// Only these three notification names reach HandleNotification.
        /// </summary>
        public override IList<string> ListNotificationInterests()
        {
            var result = new List<string>();
            result.Add("PROPERTY_INIT");
            result.Add("PROPERTY_REFRESH_VIEW");
            result.Add("PROPERTY_NEW_WEAPON_TIP");
            return result;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                // Full reset when the panel is shown: no tab open, the highlight taken from the
                // stored weapon, and the select button hidden.
                case "PROPERTY_INIT":
                    _index = -1;
                    _weaponID = GameGlobalData.WeaponID;
                    CheckMainUpGradeTip();
                    CheckCoinUpGradeTip();
                    // The weapon tab appears only from CurLevel 5 on. Below that the tab button is
                    // hidden, the lock overlay is shown, and the weapon tip, icons, tab view and
                    // lock states are not drawn.
                    if (GameGlobalData.CurLevel >= 5)
                    {
                        View.btnPropertys[1].gameObject.SetActive(true);
                        View.objLock.SetActive(false);
                        CheckWeaponUpGradeTip();
                        SetWeaponIcon();
                        SetWeaponTabView();
                        // 武器锁头
                        SetWeaponLockState();
                    }
                    else
                    {
                        View.btnPropertys[1].gameObject.SetActive(false);
                        View.objLock.SetActive(true);
                    }

                    SetMainTabView();
                    SetCoinTabView();
                    // _index is -1 at this point, so every tab gets its unselected sprite.
                    SetTabBtnState(_index);
                    View.btnSelcet.gameObject.SetActive(false);
                    // 满级武器界面
                    SetMaxWeaponState();
                    break;
                // Redraw after an upgrade or coin change. The weapon tab is drawn only when a
                // weapon is selected; the weapon tip check runs anyway, and IsWeaponUpGradeTip
                // returns false when WeaponID is -1.
                case "PROPERTY_REFRESH_VIEW":
                    CheckMainUpGradeTip();
                    CheckWeaponUpGradeTip();
                    CheckCoinUpGradeTip();
                    // 总属性
                    SetMainTabView();
                    if (GameGlobalData.WeaponID >= 0)
                    {
                        SetWeaponTabView();
                    }
                    // 金币与离线收益
                    SetCoinTabView();
                    break;
                 // While this tip is visible, SetMaxWeaponState hides the max-weapon marker and
                 // CheckWeaponUpGradeTip withholds the weapon badge.
                 case "PROPERTY_NEW_WEAPON_TIP":
                    View.objNewWeaponTip.SetActive(true);
                    break;

            }
        }

        // 属性栏切换
        private void OnClickTab(int index)
        {
            // The first tab click dismisses the new-weapon tip, then re-evaluates the max-weapon
            // marker, which stayed hidden while the tip was up.
            if(View.objNewWeaponTip.activeSelf) {
                View.objNewWeaponTip.SetActive(false);
                SetMaxWeaponState();
            }
            if (_index == index)
            {
                View.tranMain.gameObject.SetActive(false);
                View.tranWeapon.gameObject.SetActive(false);
                View.tranCoin.gameObject.SetActive(false);
                _index = -1;
                MovePlayer(false);
                View.btnSelcet.gameObject.SetActive(false);
            }
            else
            {
                // Any index other than 0 or 1 opens the coin panel.
                if (index == 0)
                {
                    View.tranMain.gameObject.SetActive(true);
                    View.tranWeapon.gameObject.SetActive(false);
                    View.tranCoin.gameObject.SetActive(false);
                }
                else if(index == 1)
                {
                    View.tranMain.gameObject.SetActive(false);
                    View.tranWeapon.gameObject.SetActive(true);
                    View.tranCoin.gameObject.SetActive(false);
                }
                else{
                    View.tranMain.gameObject.SetActive(false);
                    View.tranWeapon.gameObject.SetActive(false);
                    View.tranCoin.gameObject.SetActive(true);
                }
                _index = index;
                MovePlayer(true);
                View.btnSelcet.gameObject.SetActive(true);
            }
            // 切换标签Btn背景
            SetTabBtnState(_index);
            // The weapon tab is redrawn only when at least one weapon is open, and the coin tab is
            // always redrawn, whether a tab was opened or closed.
            if(GameGlobalData.OpenWeaponCount > 0) {
                // 武器标签页
                SetWeaponTabView();
            }
            // 货币与离线收益
            SetCoinTabView();
        }

        // 总属性升级
        private void OnClickMainUpGrade(int index)
        {
            // Saved because the video callback only receives a bool; the weapon and coin handlers
            // write the same field, so it holds the row of the last upgrade clicked.
            _propertyIndex = index;
            var temp = GameGlobalData.FreeUpGradeIndex;
            // The main rows are matched against the raw FreeUpGradeIndex, with no offset, unlike
            // the weapon and coin rows.
            if (temp == index)
            {
                // 总属性免费升级索引一为射速，二为威力
                var type = index == 0 ? "levelup_main_1" : "levelup_main_2";
                Singleton<AdManager>.Instance.ShowVideo("YOUR_AD_PLACEMENT_ID", type, AdMainUpdateGradeCallback);
            }
            else
            {
                // Paid path. Affordability is not rechecked here; SetMainUpGradeBtnActive disables
                // the button when coins fall short.
                SendNotification("MAIN_PORPERTY_UPGRADE", index);
            }
        }

        // 总属性升级广告回调
        private void AdMainUpdateGradeCallback(bool isReward)
        {
            // A rewarded view sends the free upgrade for the saved row; any other outcome sends
            // the shared failure notification and changes no state here.
            if (isReward)
            {
                SendNotification("MAIN_PORPERTY_UPGRADE_FREE", _propertyIndex);
            }
            else
            {
                SendNotification("PORPERTY_UPGRADE_FREE_FAIL");
            }
        }

        // 满级武器广告回调
        private void AdMaxWeaponCallback(bool isReward)
        {
            if (isReward)
            {
                // The state is set before SelectWeapon so that its SetWeaponTabView call finds
                // TempWeaponID equal to WeaponID with HasBeenAdUse and draws the max-level view.
                GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.HasBeenAdUse);
                SelectWeapon(GameGlobalData.TempWeaponID);
                View.txtContent.text = string.Empty;
                
                // Each event gets its own list built from the common parameters plus one
                // "key@value" entry.
                var list = UmConfig.SetCommonParam();
                list.Add(string.Format("id@{0}",GameGlobalData.TempWeaponID));
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVedioMaxWeapon", list.ToArray());
                var list2 = UmConfig.SetCommonParam();
                list2.Add("type@满级试用");
                Singleton<AnalyzeSdk>.Instance.OnEventByArgs("ADSVideoReward", list2.ToArray());

                UrlController.Instance.ShowVedio(GameGlobalData.FailCount.ToString(),GameGlobalData.CurLevel.ToString(),GameGlobalData.CurCoin.ToString(),GameGlobalData.FireSpeedLevel.ToString(),GameGlobalData.FirePowerLevel.ToString(),1.ToString(),"maxweapon",Singleton<PlayerManager>.Instance.GetOutputFire().ToString(), null);
                UrlController.Instance.MaxWeapon(GameGlobalData.FailCount.ToString(),GameGlobalData.CurLevel.ToString(),GameGlobalData.CurCoin.ToString(),GameGlobalData.FireSpeedLevel.ToString(),GameGlobalData.FirePowerLevel.ToString(),Singleton<PlayerManager>.Instance.GetOutputFire().ToString(),GameGlobalData.TempWeaponID.ToString(), null);
            }
            else
            {
                // Declined or failed video: the trial offer is cleared (state None, temp id -1),
                // the stored weapon is reselected, the lock states are redrawn and the marker is
                // hidden.
                GameGlobalData.SetMaxWeaponState((int)MaxWeaponState.None);
                GameGlobalData.SetTempWeaponID(-1);
                SelectWeapon(GameGlobalData.WeaponID);
                SetWeaponLockState();
                View.rectTranFreeTip.gameObject.SetActive(false);
                View.objMaxWeapon.SetActive(false);
            }
        }

        // 金钱属性升级
        private void OnClickCoinUpGrade(int index)
        {
            _propertyIndex = index;
            // Offsets the global free index so that coin rows count from 0. Example: if
            // FreeUpGradeIndex is Property.Gold + 1, temp is 1 and only the second coin row plays
            // a video.
            var temp = GameGlobalData.FreeUpGradeIndex - (int)Property.Gold;
            if (temp == index)
            {
                // 金币属性免费升级索引四为基础金币，五为金币收益
                var type = temp == 0 ? "goldup1" : "goldup2";
                Singleton<AdManager>.Instance.ShowVideo("YOUR_AD_PLACEMENT_ID", type, AdCoinUpdateGradeCallback);
            }
            else
            {
                // Paid path; SetCoinUpGradeBtnActive keeps the button disabled when coins do not
                // cover the cost.
                SendNotification("COIN_PORPERTY_UPGRADE", index);
            }
        }

        // 金币属性升级广告回调
        private void AdCoinUpdateGradeCallback(bool isReward)
        {
            // Same pattern as the main callback, sending the coin variant with the saved row.
            if (isReward)
            {
                SendNotification("COIN_PORPERTY_UPGRADE_FREE", _propertyIndex);
            }
            else
            {
                SendNotification("PORPERTY_UPGRADE_FREE_FAIL");
            }
        }

        #region 武器切换
        // 选择武器替换武器
        private void OnClickWeaponSelect(int id)
        {
            // The video runs only when the clicked item is the trial weapon and its state is
            // ReadyAdUse; every other click selects the weapon directly.
            if (GameGlobalData.TempWeaponID == id && GameGlobalData.MaxWeaponState == (int)MaxWeaponState.ReadyAdUse)
            {
                Singleton<AdManager>.Instance.ShowVideo("YOUR_AD_PLACEMENT_ID", "maxweapon", AdMaxWeaponCallback);
            }
            else
            {
                // 更新前个武器ID
                if (GameGlobalData.TempWeaponID != id)
                {
                    // PreWeaponID is updated for every weapon except the trial one.
                    GameGlobalData.PreWeaponID = id;
                }
                SelectWeapon(id);
            }
        }

        // 替换武器
        private void SelectWeapon(int id)
        {
            // The highlight sprites and global selection change only when the id differs; the tab
            // view is redrawn in both cases.
            if (_weaponID != id)
            {
                // 替换选择武器样式
                _itemList[id].btnClick.image.sprite = _mainAtlas.GetSprite(WEAPON_ITEM_SELECT);
                // Guards the first selection, when _weaponID can be -1 and there is no old item to
                // reset.
                if (_weaponID >= 0)
                {
                    _itemList[_weaponID].btnClick.image.sprite = _mainAtlas.GetSprite(WEAPON_ITEM_UN_SELECT);
                }

                _weaponID = id;
                // 替换武器 升级的时候会使用试用武器
                GameGlobalData.SetWeaponID(_weaponID, _weaponID < GameGlobalData.OpenWeaponCount);
                Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
                SetWeaponIcon();
            }
            // 武器标签页
            SetWeaponTabView();
        }
        #endregion

        /// <summary>
        /// Raises the leader to y -1 when a tab opens and returns it to Player_InitPos.y when the
        /// panel closes, each over 0.3 seconds. The position checks keep the tween and the
        /// MAIN_TIP_SET_ACTIVE notification from firing again when the leader is already in place.
        /// The check reads localPosition, while DOMoveY moves the world position.
        /// </summary>
        private void MovePlayer(bool isUp)
        {
            var target = Singleton<PlayerManager>.Instance.GetLeader();
            if (isUp)
            {
                if (target.localPosition.y < -1f)
                {
                    // 关闭UITip
                    SendNotification("MAIN_TIP_SET_ACTIVE", false);
                    target.DOMoveY(-1f, 0.3f).SetAutoKill(true);
                }
            }
            else
            {
                if (target.localPosition.y >= -1f)
                {
                    SendNotification("MAIN_TIP_SET_ACTIVE", true);
                    target.DOMoveY(GameGlobalData.Player_InitPos.y, 0.3f).SetAutoKill(true);
                }
            }
        }

        // 武器升级
        private void OnClickWeaponUpGrade(int index)
        {
            _propertyIndex = index;
            // Same offset scheme as the coin rows, counted from Property.WeaponProperty_1.
            var temp = GameGlobalData.FreeUpGradeIndex - (int)Property.WeaponProperty_1;
            if (temp == index)
            {
                // 武器免费升级索引二为武器射速，三为武器威力
                var type = temp == 0 ? "weaponlevelup1" : "weaponlevelup2";
                Singleton<AdManager>.Instance.ShowVideo("YOUR_AD_PLACEMENT_ID", type, AdWeaponUpdateGradeCallback);
            }
            else
            {
                // Paid path; SetWeaponUpGradeBtnActive disables the button when the level is at
                // its cap, coins are short, or the power level has reached FirePowerLevel.
                SendNotification("WEAPON_PORPERTY_UPGRADE", index);
            }
        }

        // 武器升级广告回调
        private void AdWeaponUpdateGradeCallback(bool isReward)
        {
            // Same pattern as the other video callbacks, sending the weapon variant with the saved
            // row.
            if (isReward)
            {
                SendNotification("WEAPON_PORPERTY_UPGRADE_FREE", _propertyIndex);
            }
            else
            {
                SendNotification("PORPERTY_UPGRADE_FREE_FAIL");
            }
        }

        // 选择了
        private void OnClickSelect()
        {
            // Closes whichever panel is open and lowers the player. Unlike the close path of
            // OnClickTab, it does not redraw the weapon or coin tabs.
            _index = -1;
            if (View.tranMain.gameObject.activeSelf)
            {
                View.tranMain.gameObject.SetActive(false);
            }
            if (View.tranWeapon.gameObject.activeSelf)
            {
                View.tranWeapon.gameObject.SetActive(false);
            }
            if (View.tranCoin.gameObject.activeSelf)
            {
                View.tranCoin.gameObject.SetActive(false);
            }
            View.btnSelcet.gameObject.SetActive(false);
            MovePlayer(false);
            SetTabBtnState(_index);
        }

        // 切换标签Btn背景
        public void SetTabBtnState(int index)
        {
            if (index == 0)
            {
                View.btnPropertys[0].image.sprite = _mainAtlas.GetSprite(MAIN_SELECT);
                View.btnPropertys[1].image.sprite = _mainAtlas.GetSprite(WEAPON_UNSELECT);
                View.btnPropertys[2].image.sprite = _mainAtlas.GetSprite(COIN_UNSELECT);
            }
            else if (index == 1)
            {
                View.btnPropertys[0].image.sprite = _mainAtlas.GetSprite(MAIN_UNSELECT);
                View.btnPropertys[1].image.sprite = _mainAtlas.GetSprite(WEAPON_SELECT);
                View.btnPropertys[2].image.sprite = _mainAtlas.GetSprite(COIN_UNSELECT);
            }
            else if(index == 2)
            {
                View.btnPropertys[2].image.sprite = _mainAtlas.GetSprite(COIN_SELECT);
                View.btnPropertys[0].image.sprite = _mainAtlas.GetSprite(MAIN_UNSELECT);
                View.btnPropertys[1].image.sprite = _mainAtlas.GetSprite(WEAPON_UNSELECT);
            }
            else
            {
                View.btnPropertys[2].image.sprite = _mainAtlas.GetSprite(COIN_UNSELECT);
                View.btnPropertys[0].image.sprite = _mainAtlas.GetSprite(MAIN_UNSELECT);
                View.btnPropertys[1].image.sprite = _mainAtlas.GetSprite(WEAPON_UNSELECT);
            }
        }

        // 满级武器按钮
        private void SetMaxWeaponState()
        {
            // && binds tighter than ||, so each state test paired with isLoad == false is one
            // clause. The marker is hidden for None, while the new-weapon tip shows, or for
            // HasBeenFree, AdUse or HasBeenAdUse when no video is loaded; any other state, such as
            // Free or ReadyAdUse, shows it even without a loaded video.
            MaxWeaponState maxWeaponState = (MaxWeaponState)GameGlobalData.MaxWeaponState;
            bool isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_AD_PLACEMENT_ID");
            if (maxWeaponState == MaxWeaponState.None || View.objNewWeaponTip.activeSelf || 
                maxWeaponState == MaxWeaponState.HasBeenFree && isLoad == false ||
                maxWeaponState == MaxWeaponState.AdUse && isLoad == false ||
                maxWeaponState == MaxWeaponState.HasBeenAdUse && isLoad == false)
            {
                View.rectTranFreeTip.gameObject.SetActive(false);
                View.objMaxWeapon.SetActive(false);
            }
            else
            {
                View.rectTranFreeTip.gameObject.SetActive(true);
                View.objMaxWeapon.SetActive(true);
                // When shown, the marker is reparented onto the trial weapon's item, so
                // TempWeaponID must then be a valid list index; the anchored offset of -95 places
                // it at the same spot on each item.
                View.objMaxWeapon.transform.SetParent(_itemList[GameGlobalData.TempWeaponID].transform);
                
                (View.objMaxWeapon.transform as RectTransform).anchoredPosition = new Vector2(0f, -95f);
                // Only the Free state reads "Free"; every other shown state reads "ADS".
                if(maxWeaponState == MaxWeaponState.Free) {
                    View.txtContent.text = "Free";
                }
                else {
                    View.txtContent.text = "ADS";
                }
            }
        }

        #region 属性页
        // 总属性提示
        private void CheckMainUpGradeTip()
        {
            // A free main row takes priority and gets the free badge. Otherwise the badge shows
            // when coins cover either cost. Example: with 100 coins, a speed cost of 150 and a
            // power cost of 80, the badge shows.
            bool tip = GameGlobalData.FreeUpGradeIndex == (int)Property.FireSpeed || GameGlobalData.FreeUpGradeIndex == (int)Property.FirePower;
            if (tip)
            {
                View.tranUpGradeTips[0].GetComponent<Image>().sprite = _mainAtlas.GetSprite(FREE_UPGRADE_TIP);
            }
            else
            {
                FireSpeedStruct fireSpeedData = GameGlobalData.GetFireSpeedData();
                FirePowerStruct firePowerData = GameGlobalData.GetFirePowerData();
                float fireSpeedCost = GameUtils.UnitToFloat(fireSpeedData.Cost);
                float firePowerCost = GameUtils.UnitToFloat(firePowerData.Cost);
                tip = GameGlobalData.CurCoin >= fireSpeedCost ||GameGlobalData.CurCoin >= firePowerCost;
                if (tip)
                {
                    View.tranUpGradeTips[0].GetComponent<Image>().sprite = _mainAtlas.GetSprite(UPGRADE_TIP);
                }
            }
            // The sprite is set only when the badge will be visible, so a stale sprite never
            // shows.
            View.tranUpGradeTips[0].gameObject.SetActive(tip);
        }

        // 武器升级提示
        private void CheckWeaponUpGradeTip()
        {
            bool tip = GameGlobalData.FreeUpGradeIndex == (int)Property.WeaponProperty_1 || GameGlobalData.FreeUpGradeIndex == (int)Property.WeaponProperty_2;
            if (tip)
            {
                View.tranUpGradeTips[1].GetComponent<Image>().sprite = _mainAtlas.GetSprite(FREE_UPGRADE_TIP);
            }
            else
            {
                // A paid weapon badge also needs no trial weapon (TempWeaponID below 0) and no
                // visible new-weapon tip.
                tip = IsWeaponUpGradeTip() && GameGlobalData.TempWeaponID < 0 && !View.objNewWeaponTip.activeSelf;
                if (tip)
                {
                    View.tranUpGradeTips[1].GetComponent<Image>().sprite = _mainAtlas.GetSprite(UPGRADE_TIP);
                }
            }
            View.tranUpGradeTips[1].gameObject.SetActive(tip);
        }

        // 金币属性升级提示
        private void CheckCoinUpGradeTip()
        {
            // Each coin row has its own level, so the two costs come from two separate level
            // entries.
            bool tip = GameGlobalData.FreeUpGradeIndex == (int)Property.Gold || GameGlobalData.FreeUpGradeIndex == (int)Property.OffLine;
            if (tip)
            {
                View.tranUpGradeTips[2].GetComponent<Image>().sprite = _mainAtlas.GetSprite(FREE_UPGRADE_TIP);
            }
            else
            {
                CoinLevelStruct baseCoinData = GameGlobalData.GetCoinLevelData(GameGlobalData.CoinCountLevel);
                CoinLevelStruct incomeData = GameGlobalData.GetCoinLevelData(GameGlobalData.CoinOffLineLevel);
                float baseCoinCost = GameUtils.UnitToFloat(baseCoinData.CoinCountCost);
                float incomeCost = GameUtils.UnitToFloat(incomeData.OffLineCost);
                tip = GameGlobalData.CurCoin >= baseCoinCost || GameGlobalData.CurCoin >= incomeCost;               
                if (tip)
                {
                    View.tranUpGradeTips[2].GetComponent<Image>().sprite = _mainAtlas.GetSprite(UPGRADE_TIP);
                }
            }
            View.tranUpGradeTips[2].gameObject.SetActive(tip);
        }

        // 武器属性提示
        private bool IsWeaponUpGradeTip()
        {
            // Weapon levels are stored two per weapon starting at WeaponID * 2. Example: weapon 2
            // reads slots 4 and 5, through the same GetWeaponLevel calls as
            // SetNotMaxWeaponTabView.
            if (GameGlobalData.WeaponID == -1)
            {
                return false;
            }
            WeaponLevelStruct[] weaponLevel = GameJson.Instance.WeaponLevelJson;
            int index = GameGlobalData.WeaponID * 2;
            int speedLevel = GameGlobalData.GetWeaponLevel(index, 0);
            int powerLevel = GameGlobalData.GetWeaponLevel(index, 1);
            // Each level row has one cost column per weapon, and both arrays are indexed by
            // WeaponID below, so this assumes WeaponID is 0 to 4.
            float[] fireSpeedCosts = new float[]{
                GameUtils.UnitToFloat(weaponLevel[speedLevel].FireScaleCost_1),
                GameUtils.UnitToFloat(weaponLevel[speedLevel].FireDistanceCost_2),
                GameUtils.UnitToFloat(weaponLevel[speedLevel].FireWideCost_3),
                GameUtils.UnitToFloat(weaponLevel[speedLevel].FireScaleCost_4),
                GameUtils.UnitToFloat(weaponLevel[speedLevel].FireScaleCost_5)
            };
            float[] firePowerCosts = new float[]{
                GameUtils.UnitToFloat(weaponLevel[powerLevel].FirePowerCost_1),
                GameUtils.UnitToFloat(weaponLevel[powerLevel].FirePowerCost_2),
                GameUtils.UnitToFloat(weaponLevel[powerLevel].FirePowerCost_3),
                GameUtils.UnitToFloat(weaponLevel[powerLevel].FirePowerCost_4),
                GameUtils.UnitToFloat(weaponLevel[powerLevel].FirePowerCost_5)
            };
            // 升级射速
            if (GameGlobalData.CurCoin >= fireSpeedCosts[GameGlobalData.WeaponID])
            {
                return true;
            }
            else if (GameGlobalData.CurCoin >= firePowerCosts[GameGlobalData.WeaponID] && GameGlobalData.FirePowerLevel > powerLevel)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 武器属性标签页

        // 武器图标
        private void SetWeaponIcon()
        {
            WeaponStruct weaponData = GameGlobalData.GetWeaponData();
            // Both weapon images show the current weapon's sprite; SetNativeSize resizes each
            // image to that sprite's pixel size.
            for (int i = 0; i < 2; i++)
            {
                View.imgWeapons[i].sprite = _weaponAtlas.GetSprite(weaponData.ImageName);
                View.imgWeapons[i].SetNativeSize();
            }
        }

        // 总属性标签页
        private void SetMainTabView()
        {
            FireSpeedStruct fireSpeedData = GameGlobalData.GetFireSpeedData();
            FirePowerStruct firePowerData = GameGlobalData.GetFirePowerData();
            float fireSpeedCost = GameUtils.UnitToFloat(fireSpeedData.Cost);
            float firePowerCost = GameUtils.UnitToFloat(firePowerData.Cost);
            // Rows are built as parallel two-element arrays, where index 0 is fire rate and index
            // 1 is fire power, matching the button indices.
            int[] levels = new int[2] { GameGlobalData.FireSpeedLevel, GameGlobalData.FirePowerLevel };
            string[] porperties = new string[2] { fireSpeedData.Count.ToString(), firePowerData.Power };
            string[] costs = new string[2] { fireSpeedData.Cost, firePowerData.Cost };
            string[] titles = new string[2] { "Fire Rate(Lv{0})", "Fire Power(Lv{0})" };
            // 购买的条件
            bool[] enough = new bool[2] { GameGlobalData.CurCoin >= fireSpeedCost, GameGlobalData.CurCoin >= firePowerCost };
            for (int i = 0; i < 2; i++)
            {
                SetMainUpGradeInfo(i,titles[i],levels[i],porperties[i],costs[i],enough[i]);
            }
        }

        // 总等级升级信息
        private void SetMainUpGradeInfo(int index,string title,int level,string porperty,string cost,bool enough)
        {
            // Stored levels start at 0, so the title adds one. Example: FireSpeedLevel 0 gives
            // "Fire Rate(Lv1)".
            View.txtMainUpGradeTitles[index].text = string.Format(title,level + 1);
            View.txtMainLevels[index].text = porperty;
            View.txtMainUpGradeCosts[index].text = cost;
            // Must run after the cost text is set, because a free row replaces that text with
            // "Free".
            SetMainUpGradeBtnActive(index,enough);
        }

        // 总等级升级按钮状态
        private void SetMainUpGradeBtnActive(int index,bool enough)
        {
            int temp = GameGlobalData.FreeUpGradeIndex;
            // A free row is always enabled, whatever the coins. A paid row is enabled only when
            // affordable and is not given new cost text, so it relies on SetMainUpGradeInfo having
            // just written it.
            if (temp == index)
            {
                View.btnMainUpGrades[index].enabled = true;
                View.btnMainUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_GREEN);
                View.txtMainUpGradeCosts[index].text = "Free";
                View.imgMainUpGradeIcons[index].sprite = _mainAtlas.GetSprite(ADICON);
                View.imgMainUpGradeIcons[index].rectTransform.sizeDelta = new Vector2(97f, 56.5f);
            }
            else
            {
                View.btnMainUpGrades[index].enabled = enough;
                if (enough)
                {
                    View.btnMainUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_ACTIVE);
                }
                else
                {
                    View.btnMainUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_INACTIVE);
                }
                View.imgMainUpGradeIcons[index].sprite = _mainAtlas.GetSprite(COINICON);
                View.imgMainUpGradeIcons[index].rectTransform.sizeDelta = new Vector2(60f, 60f);
            }
        }

        // 武器属性标签页
        private void SetWeaponTabView()
        {
            // 选择可替换的满级武器 且 满级武器处于试用状态或已试用
            MaxWeaponState maxWeaponState = (MaxWeaponState)GameGlobalData.MaxWeaponState;
            // The max-level view is used only while the trial weapon is the selected one and its
            // state is Free or HasBeenAdUse; every other case shows the real levels.
            if (GameGlobalData.TempWeaponID == GameGlobalData.WeaponID &&
                (maxWeaponState == MaxWeaponState.Free || maxWeaponState == MaxWeaponState.HasBeenAdUse))
            {
                SetMaxWeaponTabView();
            }
            else
            {
                SetNotMaxWeaponTabView();
            }
        }

        // 武器锁头状态
        private void SetWeaponLockState()
        {
            WeaponStruct[] weaponData = GameJson.Instance.WeaponJson;
            // Open items are unlocked, and the selected one gets the highlight sprite.
            for (int i = 0; i < GameGlobalData.OpenWeaponCount; i++)
            {
                if (GameGlobalData.WeaponID == i)
                {
                    _itemList[i].SetUnLock(_mainAtlas.GetSprite(WEAPON_ITEM_SELECT));
                }
                else
                {
                    _itemList[i].SetUnLock(_mainAtlas.GetSprite(WEAPON_ITEM_UN_SELECT));

                }
            }
            // Locked items get the lock sprite and show their table UnLockLevel.
            for (int i = GameGlobalData.OpenWeaponCount; i < weaponData.Length; i++)
            {
                _itemList[i].SetLock(_mainAtlas.GetSprite(WEAPON_ITEM_LOCK),weaponData[i].UnLockLevel);
            }
            // 更新满级武器锁头状态
            if (GameGlobalData.TempWeaponID > 0 && GameGlobalData.TempWeaponID != GameGlobalData.WeaponID)
            {
                MaxWeaponState maxWeaponState = (MaxWeaponState)GameGlobalData.MaxWeaponState;
                if (maxWeaponState == MaxWeaponState.Free)
                {
                    _itemList[GameGlobalData.TempWeaponID].SetUnLock(_mainAtlas.GetSprite(WEAPON_ITEM_UN_SELECT));
                }
                else if (maxWeaponState == MaxWeaponState.AdUse)
                {
                    bool isLoad = Singleton<AdManager>.Instance.IsLoad("YOUR_AD_PLACEMENT_ID");
                    if (isLoad)
                    {
                        _itemList[GameGlobalData.TempWeaponID].SetUnLock(_mainAtlas.GetSprite(WEAPON_ITEM_UN_SELECT));
                    }
                }
            }
         }

        // 武器属性标签页(满级)
        private void SetMaxWeaponTabView()
        {
            var weaponStruct = GameGlobalData.GetWeaponData();
            // A new array is built so the subtraction does not change the table's LevelMax.
            _levelMaxs = new int[2];
            for (int i = 0; i < _levelMaxs.Length; i++)
            {
                _levelMaxs[i] = weaponStruct.LevelMax[i] - 1;
            }
            string[] propertys = new string[2];
            float[] costs = new float[2];
            SetWeaponProperty(GameGlobalData.WeaponID, _levelMaxs, ref propertys, ref costs);
            for (int i = 0; i < 2; i++)
            {
                // Each stat is shown at its cap with cost 0, so the cost text is empty and, since
                // the level equals the cap, the button shows "Max". Example: LevelMax {10, 8}
                // shows "Lv10" and "Lv8".
                SetWeaponUpGradeInfo(i, weaponStruct.TitleName[i], _levelMaxs[i], propertys[i], 0);
            }
        }

        // 武器标签页(未满级)
        private void SetNotMaxWeaponTabView()
        {
            var weaponStruct = GameGlobalData.GetWeaponData();
            // 保护
            _levelMaxs = weaponStruct.LevelMax;
            string[] propertys = new string[2];
            float[] costs = new float[2];
            int[] levels = new int[2];
            for (int i = 0; i < levels.Length; i++)
            {
                // Slots WeaponID * 2 and WeaponID * 2 + 1 hold the speed-type level and the power
                // level.
                levels[i] = GameGlobalData.GetWeaponLevel(GameGlobalData.WeaponID * 2, i);
            }

            SetWeaponProperty(GameGlobalData.WeaponID, levels, ref propertys, ref costs);
            for (int i = 0; i < 2; i++)
            {
                SetWeaponUpGradeInfo(i, weaponStruct.TitleName[i], levels[i], propertys[i], costs[i]);
            }
        }

        // 武器层级属性
        private void SetWeaponProperty(int weaponID, int[] levels, ref string[] propertys, ref float[] costs)
        {
            WeaponLevelStruct[] weaponLevel = GameJson.Instance.WeaponLevelJson;
            // levels[0] selects the row for the first stat and levels[1] the row for power; each
            // must be a valid index into WeaponLevelJson.
            WeaponLevelStruct levelData1 = weaponLevel[levels[0]];
            WeaponLevelStruct levelData2 = weaponLevel[levels[1]];
            WeaponType weaponType = (WeaponType)weaponID;
            // The weapon id is cast to WeaponType to choose a column pair. An id that matches no
            // case leaves the property strings null and the costs 0, which then shows an empty
            // cost.
            switch (weaponType)
            {
                case WeaponType.GreenBall:
                    {
                        propertys[0] = levelData1.FireScale_1.ToString();
                        propertys[1] = levelData2.FirePower_1.ToString();
                        costs[0] = GameUtils.UnitToFloat(levelData1.FireScaleCost_1);
                        costs[1] = GameUtils.UnitToFloat(levelData2.FirePowerCost_1);
                        break;
                    }
                case WeaponType.FireBall:
                    {
                        propertys[0] = levelData1.FireDistance_2.ToString();
                        propertys[1] = levelData2.FirePower_2.ToString();
                        costs[0] = GameUtils.UnitToFloat(levelData1.FireDistanceCost_2);
                        costs[1] = GameUtils.UnitToFloat(levelData2.FirePowerCost_2);
                        break;
                    }
                case WeaponType.Laser:
                    {
                        propertys[0] = levelData1.FireWide_3.ToString();
                        propertys[1] = levelData2.FirePower_3.ToString();
                        costs[0] = GameUtils.UnitToFloat(levelData1.FireWideCost_3);
                        costs[1] = GameUtils.UnitToFloat(levelData2.FirePowerCost_3);
                        break;
                    }
                case WeaponType.Rocket:
                    {
                        propertys[0] = levelData1.FireScale_4.ToString();
                        propertys[1] = levelData2.FirePower_4.ToString();
                        costs[0] = GameUtils.UnitToFloat(levelData1.FireScaleCost_4);
                        costs[1] = GameUtils.UnitToFloat(levelData2.FirePowerCost_4);
                        break;
                    }
                case WeaponType.Thunder:
                    {
                        propertys[0] = levelData1.FireNetScale_5.ToString();
                        propertys[1] = levelData2.FirePower_5.ToString();
                        costs[0] = GameUtils.UnitToFloat(levelData1.FireScaleCost_5);
                        costs[1] = GameUtils.UnitToFloat(levelData2.FirePowerCost_5);
                        break;
                    }
            }
        }

        private void SetWeaponUpGradeInfo(int index, string title, int level, string porperty, float cost)
        {
            // Example: title "X" at level 2 shows "X (Lv3)".
            View.txtWeaponUpGradeTitles[index].text = string.Format("{0} (Lv{1})", title, level + 1);
            View.txtWeaponLevels[index].text = porperty;
            // A cost of 0 gives empty text; SetWeaponUpGradeBtnActive may then overwrite it with
            // "Max", "Free" or "limited".
            View.txtWeaponUpGradeCosts[index].text = cost == 0f ? string.Empty : GameUtils.FloatToUnit(cost);
            SetWeaponUpGradeBtnActive(index, cost, level);
        }

        // 武器升级按钮
        private void SetWeaponUpGradeBtnActive(int index, float cost, int level)
        {
            // 等级的限制
            if (level >= _levelMaxs[index])
            {
                View.btnWeaponUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_INACTIVE);
                View.txtWeaponUpGradeCosts[index].text = "Max";
                View.btnWeaponUpGrades[index].enabled = false;
                return;
            }
            
            // Example: when FreeUpGradeIndex equals Property.WeaponProperty_1, temp is 0 and the
            // first weapon row becomes the free one.
            int temp = GameGlobalData.FreeUpGradeIndex - (int)Property.WeaponProperty_1;
            if (temp == index)
            {
                View.btnWeaponUpGrades[index].enabled = true;
                View.btnWeaponUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_GREEN);
                View.txtWeaponUpGradeCosts[index].text = "Free";
                View.imgWeaponUpGradeIcons[index].sprite = _mainAtlas.GetSprite(ADICON);
                View.imgWeaponUpGradeIcons[index].rectTransform.sizeDelta = new Vector2(97f, 56.5f);
            }
            else
            {
                bool enough = GameGlobalData.CurCoin >= cost;       
                View.btnWeaponUpGrades[index].enabled = enough;
                View.imgWeaponUpGradeIcons[index].sprite = _mainAtlas.GetSprite(COINICON);
                View.imgWeaponUpGradeIcons[index].rectTransform.sizeDelta = new Vector2(60f, 60f);
                if (enough)
                {
                    // 武器威力 不可以超过射速
                    if ((index % 2 != 0) && level >= GameGlobalData.FirePowerLevel)
                    {
                        View.btnWeaponUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_INACTIVE);
                        View.txtWeaponUpGradeCosts[index].text = "limited";
                        View.btnWeaponUpGrades[index].enabled = false;
                    }
                    else {
                        View.btnWeaponUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_ACTIVE);
                    }
                }
                else
                {
                    View.btnWeaponUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_INACTIVE);
                }
            }

        }
        #endregion

        #region 金钱标签页

        // 货币与离线收益
        private void SetCoinTabView()
        {
            // Each row reads its own level's entry: coin value from CoinCountLevel and daily
            // earning from CoinOffLineLevel.
            CoinLevelStruct coinCountLevel = GameGlobalData.GetCoinLevelData(GameGlobalData.CoinCountLevel);
            CoinLevelStruct coinOffLineLevel = GameGlobalData.GetCoinLevelData(GameGlobalData.CoinOffLineLevel);
            string[] porperties = new string[2] { coinCountLevel.CoinCount.ToString(), coinOffLineLevel.OffLine.ToString() };
            int[] levels = new int[2] { GameGlobalData.CoinCountLevel, GameGlobalData.CoinOffLineLevel };
            float[] costs = new float[2] { GameUtils.UnitToFloat(coinCountLevel.CoinCountCost), GameUtils.UnitToFloat(coinOffLineLevel.OffLineCost) };
            // Titles add one to the zero-based level, as on the main tab.
            string[] titles = new string[2] { "Coin Value(Lv{0})", "Daily Earning(Lv{0})" };
            for (int i = 0; i < 2; i++)
            {
                SetCoinUpGradeInfo(i, titles[i], levels[i], porperties[i], costs[i]);
            }
        }

        // 金钱升级信息
        private void SetCoinUpGradeInfo(int index, string title, int level, string porperty, float cost)
        {
            View.txtCoinUpGradeTitles[index].text = string.Format(title, level + 1);
            View.txtCoinLevels[index].text = porperty;
            // The cost is turned back into text with FloatToUnit; a free row replaces it with
            // "Free".
            View.txtCoinUpGradeCosts[index].text = GameUtils.FloatToUnit(cost);
            SetCoinUpGradeBtnActive(index, cost);
        }

        // 金币升级按钮
        private void SetCoinUpGradeBtnActive(int index, float cost)
        {
            // Coin rows have no level cap or "limited" rule; only the free index and coin balance
            // decide the button state.
            var temp = GameGlobalData.FreeUpGradeIndex - (int)Property.Gold;
            if (temp == index)
            {
                View.btnCoinUpGrades[index].enabled = true;
                View.btnCoinUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_GREEN);
                View.txtCoinUpGradeCosts[index].text = "Free";
                View.imgCoinUpGradeIcons[index].sprite = _mainAtlas.GetSprite(ADICON);
                View.imgCoinUpGradeIcons[index].rectTransform.sizeDelta = new Vector2(97f, 56.5f);
            }
            else
            {
                // Enabled only when the balance covers the cost; the coin icon and its size are
                // reset to undo an earlier free-row style.
                bool enough = GameGlobalData.CurCoin >= cost;
                View.btnCoinUpGrades[index].enabled = enough;
                if (enough)
                {
                    View.btnCoinUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_ACTIVE);
                }
                else
                {
                    View.btnCoinUpGrades[index].image.sprite = _mainAtlas.GetSprite(UPGRADE_INACTIVE);
                }
                View.imgCoinUpGradeIcons[index].sprite = _mainAtlas.GetSprite(COINICON);
                View.imgCoinUpGradeIcons[index].rectTransform.sizeDelta = new Vector2(60f, 60f);
            }
        }
        #endregion
    }
}
