// Stand-in for PureMVC's PureMVC.Patterns.Notifier (C# Standard 1.x, flat namespaces): sends notifications through
// the one facade, ApplicationFacade's instance once it is made.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notifier : INotifier
    {
        /// <summary>
        /// Resolved on every call rather than cached. Before any facade exists, this creates a
        /// plain Facade.
        /// </summary>
        protected IFacade Facade
        {
            get { return PureMVC.Patterns.Facade.Instance; }
        }

        public virtual void SendNotification(string notificationName)
        {
            Facade.SendNotification(notificationName);
        }

        public virtual void SendNotification(string notificationName, object body)
        {
            Facade.SendNotification(notificationName, body);
        }

        public virtual void SendNotification(string notificationName, object body, string type)
        {
            Facade.SendNotification(notificationName, body, type);
        }
    }
}
