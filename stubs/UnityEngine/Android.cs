// Stands in for Unity's Android bridge: AndroidJavaClass calls the public static C# method of the
// class with that full name; UnityPlayer.UnitySendMessage is delivered on the next frame.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                // An unknown class throws TypeLoadException in this stub, where Unity throws
                // AndroidJavaException.
                throw new TypeLoadException("No class " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = Call(methodName, args);
            return result == null ? default(T) : result is T t ? t : (T)Convert.ChangeType(result, typeof(T));
        }

        object Call(string methodName, object[] args)
        {
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                // A missing method throws MissingMethodException here, not Unity's
                // AndroidJavaException, and overloads are matched by name and argument count only.
                throw new MissingMethodException(type.FullName, methodName);
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                values[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], ps[i].ParameterType);
            }
            return m.Invoke(null, values);
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            UnityEngine.Engine.Post(objectName, methodName, message);
        }
    }
}
