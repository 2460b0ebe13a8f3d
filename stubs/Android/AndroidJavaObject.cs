// Stand-in for Unity's Android bridge, UnityEngine.AndroidJavaObject and AndroidJavaClass (there is no phone
// nor Java VM here): calls, statics and constructors go to the small C# stand-ins of the Java classes in
// JavaSide.cs, which answer as the device's Java side would.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string _className;
        private readonly JavaObjectStandIn _java;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            _java = JavaSide.FindClass(className).New(args);
        }

        // An object the Java side made itself (e.g. UnityPlayer.currentActivity), or a class handle.
        internal AndroidJavaObject(JavaObjectStandIn java)
        {
            _className = java.ClassName;
            _java = java;
        }

        public void Call(string methodName, params object[] args)
        {
            _java.Call(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return JavaSide.As<ReturnType>(_java.Call(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaSide.FindClass(_className).CallStatic(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return JavaSide.As<ReturnType>(JavaSide.FindClass(_className).CallStatic(methodName, args));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return JavaSide.As<FieldType>(JavaSide.FindClass(_className).GetStatic(fieldName));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            JavaSide.FindClass(_className).SetStatic(fieldName, val);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(new JavaObjectStandIn(className))
        {
        }
    }
}
