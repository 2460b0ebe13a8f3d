/*
 * Points the tutorial at property-screen controls. On TUTORIAL_SET_STEP it reads the stored
 * tutorial state and reacts to two steps. The open-upgrade step on actual level 2 shows the
 * tutorial view and sends the first property button. The upgrade-power step sends the second main
 * upgrade button. Any other state or notification does nothing.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace jalvoLia
{
    public class TutorialCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            switch (notification.Name)
            {
                case NotificationName.TUTORIAL_SET_STEP:
                    TutorialType state = (TutorialType)GameGlobalData.TutorialState;
                    if (state == TutorialType.OpenUpGradeView && GameGlobalData.ActualLevel == 2)
                    {
                        // The property mediator is looked up under ProxyName.PROPERTY and must
                        // already be registered, since its view is read right away.
                        PropertyViewMediator mediator = (PropertyViewMediator)Facade.RetrieveMediator(ProxyName.PROPERTY);
                        Singleton<UIViewManager>.Instance.ShowView(UINameConst.TUTORIAL_VIEW);
                        PropertyView view = (PropertyView)mediator.ViewComponent;
                        // The body is an object array holding the first property button and
                        // mainPropertyPos, in that order. The upgrade-power step sends
                        // btnMainUpGrades[1] alone.
                        SendNotification(NotificationName.TUTORIAL_OPEN_UPGAREDVIEW, new object[] { view.btnPropertys[0], view.mainPropertyPos});
                    }
                    else if (state == TutorialType.UpGradePower)
                    {
                        PropertyViewMediator mediator = (PropertyViewMediator)Facade.RetrieveMediator(ProxyName.PROPERTY);
                        PropertyView view = (PropertyView)mediator.ViewComponent;
                        SendNotification(NotificationName.TUTORIAL_UPGARED_POWER, view.btnMainUpGrades[1]);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
