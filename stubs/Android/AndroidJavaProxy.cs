// Stand-in for Unity's UnityEngine.AndroidJavaProxy and AndroidJavaRunnable (there is no Java VM here): the
// Java-side stand-ins call a proxy's methods by name with their arguments, found by reflection as Unity does.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaProxy
    {
        private readonly string _javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            _javaInterface = javaInterface;
        }

        // What the Java side does when it calls the interface method methodName on this proxy.
        internal object Invoke(string methodName, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length == args.Length)
                    {
                        try
                        {
                            return method.Invoke(this, args);
                        }
                        catch (TargetInvocationException e)
                        {
                            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                        }
                    }
                }
            }
            Debug.Log("Java: no method " + methodName + " on the proxy of " + _javaInterface);
            return null;
        }
    }
}
