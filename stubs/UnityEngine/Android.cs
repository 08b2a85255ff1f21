// Stands in for the Unity engine's Android bridge and the Android device behind it: stand-in
// "Java" classes, found by the class name that the code gives, are called by member name.
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly Type _class;
        private readonly object _instance;

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            _class = javaClass;
            _instance = instance;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Invoke(methodName, args));

        public T GetStatic<T>(string fieldName) => Wrap<T>(_class.GetField(fieldName).GetValue(null));

        private object Invoke(string methodName, object[] args)
        {
            var method = _class.GetMethod(methodName) ?? throw new MissingMethodException(_class.Name, methodName);
            return method.Invoke(_instance, args.Select(a => a is AndroidJavaObject o ? o._instance : a).ToArray());
        }

        private static T Wrap<T>(object value) =>
            value == null ? default : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value.GetType(), value) : (T)value;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null)
        {
        }

        private static Type Find(string className) =>
            Type.GetType(typeof(Java.UnityPlayer).Namespace + "." + className.Substring(className.LastIndexOf('.') + 1))
            ?? throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
    }

    /// <summary>
    /// A C# object that Java calls back: Invoke calls the C# method of that name.
    /// </summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public void Invoke(string methodName, object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public).Invoke(this, args);
    }

    /// <summary>
    /// The stand-in device: the VK account signed in on it, if any.
    /// </summary>
    public static class AndroidDevice
    {
        internal static string VKAccessToken;

        public static void SignInVKAccount(string accessToken) => VKAccessToken = accessToken;
    }
}

namespace UnityEngine.Java
{
    internal class Activity
    {
    }

    /// <summary>
    /// The engine's player class.
    /// </summary>
    internal class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    /// <summary>
    /// The plugin's Java half, over the device's VK sign-in service; it answers on another thread.
    /// </summary>
    internal class VKUnityBridge
    {
        private AndroidJavaProxy _callback;

        public static VKUnityBridge newVKUnityBridge(Activity activity) => new VKUnityBridge();

        public void setUnityCallback(AndroidJavaProxy callback) => _callback = callback;

        public void login()
        {
            var token = AndroidDevice.VKAccessToken;
            Task.Run(() =>
            {
                if (token != null)
                    _callback.Invoke("onAuthSuccess", new object[] { token });
                else
                    _callback.Invoke("onAuthFailed", new object[] { "no VK account is signed in on this device" });
            });
        }

        public void logout() => AndroidDevice.VKAccessToken = null;
    }
}
