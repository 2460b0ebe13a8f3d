// Stand-in for PureMVC's PureMVC.Patterns.SimpleCommand (C# Standard 1.x, flat namespaces): a command implementing
// the project's ICommand, made anew for each notification it is registered for.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class SimpleCommand : Notifier, ICommand
    {
        /// <summary>
        /// Does nothing by default. Each notification gets a new instance, so no state carries
        /// between runs.
        /// </summary>
        public virtual void Execute(INotification notification)
        {
        }
    }
}
