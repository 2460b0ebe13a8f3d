// Stand-in for the Umeng analytics SDK's Umeng.Analytics and Umeng.GA (the service cannot be reached here):
// each event the game records is printed, one line, with its label, attributes or value.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void Start()
        {
            Debug.Log("Umeng: Start");
        }

        /// <summary>
        /// Does nothing, while the Umeng SDK switches its own log output on or off.
        /// </summary>
        public static void SetLogEnabled(bool value)
        {
        }

        public static void Event(string eventId)
        {
            Debug.Log("Umeng: Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Debug.Log("Umeng: Event " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Debug.Log("Umeng: Event " + eventId + " " + Format(attributes));
        }

        public static void Event(string eventId, Dictionary<string, string> attributes, int value)
        {
            Debug.Log("Umeng: Event " + eventId + " " + Format(attributes) + " value=" + value);
        }

        private static string Format(Dictionary<string, string> attributes)
        {
            StringBuilder text = new StringBuilder("{");
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                if (text.Length > 1)
                {
                    text.Append(", ");
                }
                text.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return text.Append('}').ToString();
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng: StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng: FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("Umeng: FailLevel " + level);
        }
    }
}
