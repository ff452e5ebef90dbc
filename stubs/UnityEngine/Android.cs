// Stand-in for Unity's Android bridge (UnityEngine.AndroidJavaObject and friends). A Java class name
// resolves to the C# class of the same full name in stubs/Android, the device's stand-in; a name with
// no stand-in throws, as Unity does when the Java class is missing. Calls are made by name, with the
// arguments' types, as JNI does.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal Type class_;
        internal object instance_;

        internal AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            class_ = Resolve(className);
            object[] values = Unwrap(args);
            ConstructorInfo constructor = class_.GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), values));
            if (constructor == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " fits");
            instance_ = constructor.Invoke(values);
        }

        public void Call(string methodName, params object[] args) { Invoke(instance_, methodName, args, BindingFlags.Instance); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Invoke(instance_, methodName, args, BindingFlags.Instance));
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args, BindingFlags.Static); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(Invoke(null, methodName, args, BindingFlags.Static));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            FieldInfo field = class_.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field != null) return Convert<FieldType>(field.GetValue(null));
            // Unlike Unity, which reads Java static fields only, a public static property of the
            // class also answers here.
            PropertyInfo property = class_.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (property == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + class_.FullName + "." + fieldName);
            return Convert<FieldType>(property.GetValue(null));
        }

        /// <summary>
        /// Dispose does nothing here, while Unity's AndroidJavaObject.Dispose releases the object's
        /// reference to its Java instance.
        /// </summary>
        public void Dispose() { }

        internal static Type Resolve(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null) return type;
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        private object Invoke(object target, string methodName, object[] args, BindingFlags kind)
        {
            object[] values = Unwrap(args);
            MethodInfo method = class_.GetMethods(BindingFlags.Public | kind)
                .FirstOrDefault(m => m.Name == methodName && Fits(m.GetParameters(), values));
            if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + class_.FullName + "." + methodName);
            try
            {
                return method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException((e.InnerException ?? e).ToString());
            }
        }

        private static object[] Unwrap(object[] args)
        {
            args = args ?? new object[0];
            return args.Select(a => a is AndroidJavaObject o ? o.instance_ : a).ToArray();
        }

        private static bool Fits(ParameterInfo[] parameters, object[] values)
        {
            if (parameters.Length != values.Length) return false;
            for (int i = 0; i < values.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (values[i] == null ? type.IsValueType : !type.IsInstanceOfType(values[i])) return false;
            }
            return true;
        }

        private static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (value == null || value is AndroidJavaObject) return (T)value;
                return (T)(object)new AndroidJavaObject { class_ = value.GetType(), instance_ = value };
            }
            return value == null ? default(T) : (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            class_ = Resolve(className);
        }
    }
}
