// Stand-in for Unity's small engine services (the engine cannot be had here): Application, Screen (720x1280),
// SystemInfo and DeviceType (fixed stand-in values), Handheld (prints), LayerMask, and the attributes used.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string productName
        {
            get { return "jalvoLia"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "StandIn Phone"; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Handheld; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return "00000000-0000-0000-0000-000000000000"; }
        }

        public static string operatingSystem
        {
            get { return "Android OS 10 / API-29"; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Vibrate");
        }
    }

    // A set of layers, one bit a layer (1 << layer), as the physics queries take it.
    public struct LayerMask
    {
        private int _mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
