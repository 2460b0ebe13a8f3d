/*
 * Handles property-screen notifications. PORPERTY_SHOW either hands out the first weapon at level
 * 5 or refreshes the open weapons, runs the boss and free-upgrade checks on PropertyProxy, shows
 * the property view and sends PROPERTY_INIT. Each upgrade notification passes its body unchanged
 * to the matching MainProxy method, then sends PROPERTY_REFRESH_VIEW.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace jalvoLia
{
    public class PropertyCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            switch (notification.Name)
            {
                case NotificationName.PORPERTY_SHOW:
                    PropertyProxy proxy = (PropertyProxy)Facade.RetrieveProxy(ProxyName.PROPERTY);
                    
                    // At level 5 with no weapon (WeaponID -1), weapon 0 is granted and recorded as
                    // the previous weapon, one weapon is marked open, the leader's weapon is
                    // swapped and a new-weapon tip is requested.
                    if (GameGlobalData.CurLevel == 5
                        && GameGlobalData.WeaponID == -1)
                    {
                        GameGlobalData.SetWeaponID(0, true);
                        GameGlobalData.PreWeaponID = GameGlobalData.WeaponID;
                        GameGlobalData.SetOpenWeaponCount(1);
                        Singleton<PlayerManager>.Instance.ChangeLeaderWeapon();
                        SendNotification(NotificationName.PROPERTY_NEW_WEAPON_TIP);

                        // Clearing isInit makes the block below skip the boss and free-upgrade
                        // checks this once and set isInit back to true, provided WeaponID is then
                        // non-negative.
                        proxy.isInit = false;
                    }
                    else
                    {
                        proxy.SetOpenWeaopon();
                    }

                    // The checks run only when a weapon is equipped and isInit was already true. A
                    // boss-level use sets the max weapon state, and the free upgrade is set only
                    // while the temporary weapon id is negative.
                    if (GameGlobalData.WeaponID >= 0)
                    {
                        if (proxy.isInit)
                        {
                            if (proxy.IsBossLevelUse())
                            {
                                proxy.SetMaxWeaponState();
                            }

                            if (GameGlobalData.TempWeaponID < 0)
                            {
                                proxy.SetFreeUpGrade();
                            }
                        }
                        else
                        {
                            proxy.isInit = true;
                        }
                    }

                    // The view is shown first, and PROPERTY_INIT is sent after it.
                    Singleton<UIViewManager>.Instance.ShowView(UINameConst.PROPERTY_VIEW);
                    SendNotification(NotificationName.PROPERTY_INIT);
                    break;
                // Each upgrade case retrieves MainProxy again and passes notification.Body as a
                // plain object, so the sender has to supply the type that the MainProxy method
                // reads.
                case NotificationName.MAIN_PORPERTY_UPGRADE:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.MainUpGradeByCoin(notification.Body);
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }                  
                case NotificationName.WEAPON_PORPERTY_UPGRADE:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.WeaponUpGradeByCoin(notification.Body);
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }
                case NotificationName.MAIN_PORPERTY_UPGRADE_FREE:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.MainUpGradeByFree(notification.Body);
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }
                case NotificationName.WEAPON_PORPERTY_UPGRADE_FREE:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.WeaponUpGradeByFree(notification.Body);
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }
                // A failed free upgrade re-runs MainProxy.SetFreeUpGrade, then the view refresh is
                // sent as in the other cases.
                case NotificationName.PORPERTY_UPGRADE_FREE_FAIL:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.SetFreeUpGrade();
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }
                case NotificationName.COIN_PORPERTY_UPGRADE:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.CoinUpGradeByCoin(notification.Body);
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }
                case NotificationName.COIN_PORPERTY_UPGRADE_FREE:
                    {
                        MainProxy mainproxy = (MainProxy)Facade.RetrieveProxy(ProxyName.MAIN);
                        mainproxy.CoinUpGradeByFree(notification.Body);
                        SendNotification(NotificationName.PROPERTY_REFRESH_VIEW);
                        break;
                    }
            } 
        }
    }
}
