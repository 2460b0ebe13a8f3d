// Stand-in for PureMVC's PureMVC.Patterns.Facade (C# Standard 1.x, flat namespaces): the one facade holding the
// proxies (model), the command types (controller) and the mediators with their interests (view).
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Facade : IFacade
    {
        /// <summary>
        /// Shared by every Notifier through Instance; volatile so the double-checked read in
        /// Instance sees a fully set reference.
        /// </summary>
        protected static volatile IFacade m_instance;

        protected static readonly object m_staticSyncRoot = new object();

        private readonly Dictionary<string, IProxy> _proxies = new Dictionary<string, IProxy>();

        private readonly Dictionary<string, Type> _commands = new Dictionary<string, Type>();

        private readonly Dictionary<string, IMediator> _mediators = new Dictionary<string, IMediator>();

        /// <summary>
        /// Maps a notification name to the mediators that listed it as an interest, in registration
        /// order.
        /// </summary>
        private readonly Dictionary<string, List<IMediator>> _observers = new Dictionary<string, List<IMediator>>();

        /// <summary>
        /// In a subclass this body runs before the subclass's own constructor body, so overridden
        /// Initialize methods must not rely on state that constructor sets.
        /// </summary>
        protected Facade()
        {
            // Set before the Initialize* chain, so that proxies made there already reach this facade.
            m_instance = this;
            InitializeFacade();
        }

        public static IFacade Instance
        {
            get
            {
                // Creates a plain Facade only when no facade exists yet. A subclass made earlier
                // has already set m_instance in its constructor. Reading Instance before that
                // subclass is made leaves a base Facade that the subclass later replaces.
                if (m_instance == null)
                {
                    lock (m_staticSyncRoot)
                    {
                        if (m_instance == null)
                            m_instance = new Facade();
                    }
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Model, then controller, then view, so proxies registered in InitializeModel can already
        /// be retrieved by code in the later two.
        /// </summary>
        protected virtual void InitializeFacade()
        {
            InitializeModel();
            InitializeController();
            InitializeView();
        }

        protected virtual void InitializeModel()
        {
        }

        protected virtual void InitializeController()
        {
        }

        protected virtual void InitializeView()
        {
        }

        public void RegisterProxy(IProxy proxy)
        {
            // A proxy with the same name replaces the old one without calling the old one's
            // OnRemove.
            _proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            IProxy proxy;
            _proxies.TryGetValue(proxyName, out proxy);
            return proxy;
        }

        public IProxy RemoveProxy(string proxyName)
        {
            IProxy proxy;
            if (_proxies.TryGetValue(proxyName, out proxy))
            {
                _proxies.Remove(proxyName);
                proxy.OnRemove();
            }
            return proxy;
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            // One command type per name; registering again replaces the earlier type.
            _commands[notificationName] = commandType;
        }

        public void RegisterMediator(IMediator mediator)
        {
            // A second mediator with a name already in use is ignored entirely: no interests are
            // recorded and OnRegister is not called.
            if (_mediators.ContainsKey(mediator.MediatorName))
                return;

            _mediators[mediator.MediatorName] = mediator;

            // Interests are read only here, so changes the mediator makes to its list afterwards
            // have no effect.
            IList<string> interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                foreach (string name in interests)
                {
                    List<IMediator> list;
                    if (!_observers.TryGetValue(name, out list))
                    {
                        list = new List<IMediator>();
                        _observers[name] = list;
                    }
                    list.Add(mediator);
                }
            }

            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            IMediator mediator;
            _mediators.TryGetValue(mediatorName, out mediator);
            return mediator;
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator;
            if (!_mediators.TryGetValue(mediatorName, out mediator))
                return null;

            _mediators.Remove(mediatorName);
            // Taken off every interest list, so it gets no further notifications except one
            // already being dispatched from a copy taken earlier.
            foreach (List<IMediator> list in _observers.Values)
                list.Remove(mediator);

            mediator.OnRemove();
            return mediator;
        }

        public void SendNotification(string notificationName)
        {
            NotifyObservers(new Notification(notificationName));
        }

        public void SendNotification(string notificationName, object body)
        {
            NotifyObservers(new Notification(notificationName, body));
        }

        public void SendNotification(string notificationName, object body, string type)
        {
            NotifyObservers(new Notification(notificationName, body, type));
        }

        public void NotifyObservers(INotification notification)
        {
            // A copy, taken first: the command or a mediator may register or remove mediators while this runs.
            List<IMediator> list;
            IMediator[] mediators = _observers.TryGetValue(notification.Name, out list) ? list.ToArray() : new IMediator[0];

            Type commandType;
            if (_commands.TryGetValue(notification.Name, out commandType))
            {
                // A fresh command is made for every notification, so the type needs a public
                // parameterless constructor and keeps no state between sends. It runs before any
                // mediator sees the notification.
                ICommand command = (ICommand)Activator.CreateInstance(commandType);
                command.Execute(notification);
            }

            // Mediators removed by the command still get this notification, and ones it registers
            // do not, since the list was copied before it ran.
            foreach (IMediator mediator in mediators)
                mediator.HandleNotification(notification);
        }
    }
}
