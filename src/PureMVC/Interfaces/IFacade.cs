// Stand-in for PureMVC's PureMVC.Interfaces.IFacade (C# Standard 1.x, flat namespaces): the members the project calls.
using System;

namespace PureMVC.Interfaces
{
    /// <summary>
    /// Single access point for proxies, commands and mediators. As a notifier, a send runs the
    /// registered command, then informs interested mediators.
    /// </summary>
    public interface IFacade : INotifier
    {
        void RegisterProxy(IProxy proxy);

        IProxy RetrieveProxy(string proxyName);

        IProxy RemoveProxy(string proxyName);

        void RegisterCommand(string notificationName, Type commandType);

        void RegisterMediator(IMediator mediator);

        IMediator RetrieveMediator(string mediatorName);

        IMediator RemoveMediator(string mediatorName);

        void NotifyObservers(INotification notification);
    }
}
