// Stand-in for PureMVC's PureMVC.Patterns.Proxy (C# Standard 1.x, flat namespaces): a named data holder
// implementing the project's IProxy.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Proxy : Notifier, IProxy
    {
        public const string NAME = "Proxy";

        /// <summary>
        /// A null name falls back to NAME, so unnamed proxies replace each other when registered.
        /// </summary>
        public Proxy(string proxyName, object data = null)
        {
            ProxyName = proxyName ?? NAME;
            Data = data;
        }

        public string ProxyName { get; private set; }

        public object Data { get; set; }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
