// Stand-in for PureMVC's PureMVC.Patterns.Mediator (C# Standard 1.x, flat namespaces): a named view component
// with the notifications it wants.
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Mediator : Notifier, IMediator
    {
        public const string NAME = "Mediator";

        /// <summary>
        /// A null name falls back to NAME. Two unnamed mediators therefore collide, and
        /// RegisterMediator ignores the second.
        /// </summary>
        public Mediator(string mediatorName, object viewComponent)
        {
            MediatorName = mediatorName ?? NAME;
            ViewComponent = viewComponent;
        }

        public string MediatorName { get; private set; }

        public object ViewComponent { get; set; }

        /// <summary>
        /// By default the list is empty, so the mediator receives nothing.
        /// </summary>
        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
