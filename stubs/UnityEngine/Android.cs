// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject): a Java class is the C# class of the same
// full name in the Android side's stand-in (stubs/Plugins/Android); calls and static fields are reached by reflection.
// A class that is not there throws, as a missing Java class does.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;
        readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        protected AndroidJavaObject(string className)
        {
            type = UnityEngineInternal.TypeFinder.Find(className);
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            var field = type.GetField(fieldName, flags);
            var value = field != null ? field.GetValue(null) : type.GetProperty(fieldName, flags).GetValue(null, null);
            return (T)Wrap(value, typeof(T));
        }

        public T Call<T>(string methodName, params object[] args) { return (T)Wrap(Invoke(methodName, args), typeof(T)); }
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        object Invoke(string methodName, object[] args)
        {
            foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    return m.Invoke(m.IsStatic ? null : target, args);
            throw new Exception("java.lang.NoSuchMethodError: " + methodName);
        }

        static object Wrap(object value, Type wanted)
        {
            if (wanted == typeof(AndroidJavaObject) && value != null) return new AndroidJavaObject(value, value.GetType());
            return value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
