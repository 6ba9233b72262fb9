// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (engine stand-in): the host has no Java side,
// so calls do nothing and return defaults; GetStatic of an object gives another such empty object.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return Empty<T>(); }
        public void Dispose() { }
        static T Empty<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
