// Stand-in for PureMVC's PureMVC.Patterns.Notification (C# Standard 1.x, flat namespaces): a name with a body and a type.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        /// <summary>
        /// Body and type default to null.
        /// </summary>
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }

        public object Body { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Shows only the name, not the body or type.
        /// </summary>
        public override string ToString()
        {
            return "Notification " + Name;
        }
    }
}
