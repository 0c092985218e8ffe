// Stand-in for Unity's JNI bridge: a Java class name finds the stand-in class in stubs/ whose full
// C# name is that name, and its members are called by name through reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal Type type;
        internal object target;

        internal AndroidJavaObject(Type type, object target)
        {
            this.type = type;
            this.target = target;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        /// <summary>
        /// An AndroidJavaObject argument is passed as the object that it wraps, and an object result
        /// is wrapped; an unknown method throws, as on a device.
        /// </summary>
        internal T Invoke<T>(string methodName, object[] args)
        {
            MethodInfo method = type.GetMethod(methodName);
            if (method == null)
            {
                throw new MissingMethodException(type.FullName, methodName);
            }
            return Wrap<T>(method.Invoke(target, Array.ConvertAll(args, a => a is AndroidJavaObject o ? o.target : a)));
        }

        internal static T Wrap<T>(object result)
        {
            if (result != null && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result.GetType(), result);
            }
            return (T)result;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// An unknown class throws, as on a device.
        /// </summary>
        public AndroidJavaClass(string className) : base(typeof(AndroidJavaClass).Assembly.GetType(className, true), null)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName).GetValue(null));
        }
    }
}
