// Stand-in for PureMVC's PureMVC.Interfaces.IMediator (C# Standard 1.x, flat namespaces): the members the project calls.
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    public interface IMediator
    {
        string MediatorName { get; }

        object ViewComponent { get; set; }

        /// <summary>
        /// Read once at registration. Later changes to the list are not seen by the facade.
        /// </summary>
        IList<string> ListNotificationInterests();

        void HandleNotification(INotification notification);

        void OnRegister();

        void OnRemove();
    }
}
