// Stand-in for PureMVC's PureMVC.Interfaces.INotification (C# Standard 1.x, flat namespaces): the members the project calls.
namespace PureMVC.Interfaces
{
    /// <summary>
    /// Name selects the command and the mediators. Body and Type are free payload, possibly null.
    /// </summary>
    public interface INotification
    {
        string Name { get; }

        object Body { get; set; }

        string Type { get; set; }
    }
}
