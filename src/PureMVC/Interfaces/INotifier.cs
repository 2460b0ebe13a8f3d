// Stand-in for PureMVC's PureMVC.Interfaces.INotifier (C# Standard 1.x, flat namespaces): the members the project calls.
namespace PureMVC.Interfaces
{
    /// <summary>
    /// The shorter overloads pass a null body and a null type.
    /// </summary>
    public interface INotifier
    {
        void SendNotification(string notificationName);

        void SendNotification(string notificationName, object body);

        void SendNotification(string notificationName, object body, string type);
    }
}
