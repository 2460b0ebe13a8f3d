/*
 * Runs the offline-earnings dialog. A DIALOG_OFFLINE notification opens the reward panel with the
 * formatted OffLineCoin. The left button collects the reward directly, and the right button plays
 * a rewarded video first. Both paths hide the dialog and send MAIN_GET_OFFLINE with a bool body
 * that says whether the video reward was applied.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace jalvoLia
{
    public class DialogViewMediator : Mediator
    {
        public DialogViewMediator(string name, DialogView viewComponent) : base(name, viewComponent)
        {
        }

        private DialogView View
        {
            get { return (DialogView)ViewComponent; }
        }

        public override void OnRegister()
        {
            base.OnRegister();

            // The buttons are wired when the mediator is registered, which DialogView.OnInit
            // triggers.
            View.btnLeft.onClick.AddListener(OnClickOfflineReward);
            View.btnRight.onClick.AddListener(OnClickOfflineAdReward);
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> notifications = new List<string>();
            notifications.Add(NotificationName.DIALOG_OFFLINE);
            return notifications;
        }

        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case NotificationName.DIALOG_OFFLINE:
                    SetOffLine();
                    break;
            }
        }

        private void SetOffLine()
        {
            View.tranReward.gameObject.SetActive(true);
            // The title shows OffLineCoin as it is at the moment the notification arrives,
            // formatted by CoinParse.
            View.txtTitle.text = string.Format("Daily earnings:{0}", GameUtils.CoinParse(GameGlobalData.OffLineCoin));
        }

        private void OnClickOfflineReward()
        {
            GetReward(false);
        }

        private void GetReward(bool isAds)
        {
            // The dialog is hidden before MAIN_GET_OFFLINE is sent.
            Singleton<UIViewManager>.Instance.HideView(UINameConst.DIALOG_VIEW);
            SendNotification(NotificationName.MAIN_GET_OFFLINE, isAds);
        }

        private void OnClickOfflineAdReward()
        {
            Singleton<AdManager>.Instance.ShowVideo("YOUR_REWARDED_AD_UNIT_ID", "offlinegold", AdOfflineAdReward);
        }

        private void AdOfflineAdReward(bool isReward)
        {
            if (isReward)
            {
                // A completed video triples the stored offline coins before collecting, so 200
                // becomes 600. A skipped or failed video collects the normal amount with false.
                GameGlobalData.OffLineCoin *= 3;
                GetReward(true);
            }
            else
            {
                GetReward(false);
            }
        }
    }
}
