// Stand-in for Unity 4's bridge to Java (AndroidJavaClass/AndroidJavaObject): each Java class is
// a C# stand-in class marked [JavaClass("java.name")]; calls go to its methods by name, fields are
// read as its static fields or properties. The Java side answers the game with
// EngineHost.UnitySendMessage, as Unity's UnityPlayer.UnitySendMessage does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public readonly string Name;
        public JavaClassAttribute(string name) { Name = name; }
    }

    public class AndroidJavaObject : IDisposable
    {
        static Dictionary<string, Type> s_Classes;
        internal readonly Type m_Class;
        internal readonly object m_Object;

        internal AndroidJavaObject(Type type, object instance) { m_Class = type; m_Object = instance; }

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Class = FindClass(className);
            m_Object = Activator.CreateInstance(m_Class, args);
        }

        internal static Type FindClass(string className)
        {
            if (s_Classes == null)
            {
                s_Classes = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types)
                        if (t.GetCustomAttribute<JavaClassAttribute>() is JavaClassAttribute j) s_Classes[j.Name] = t;
                }
            }
            if (s_Classes.TryGetValue(className, out Type type)) return type;
            // Throws a plain Exception carrying the Java message, where Unity throws an
            // AndroidJavaException.
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void Call(string methodName, params object[] args) { Dispatch(m_Object, methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Wrap(Dispatch(m_Object, methodName, args)); }

        public void CallStatic(string methodName, params object[] args) { Dispatch(null, methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Wrap(Dispatch(null, methodName, args)); }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public;
            // Also reads a static property, where Unity reads only a Java static field.
            object value = m_Class.GetField(fieldName, flags)?.GetValue(null) ?? m_Class.GetProperty(fieldName, flags)?.GetValue(null);
            return (FieldType)Wrap(value);
        }

        static object Wrap(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value is AndroidJavaObject) return value;
            return new AndroidJavaObject(value.GetType(), value);
        }

        object Dispatch(object target, string methodName, object[] args)
        {
            args = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Takes the first method of that name whose arity and argument types fit, rather than
            // matching a JNI signature built from the arguments as Unity does.
            foreach (MethodInfo m in m_Class.GetMethods(flags))
            {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length) continue;
                bool fits = true;
                for (int i = 0; i < ps.Length && fits; i++)
                    fits = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]);
                if (!fits) continue;
                try { return m.Invoke(target, args); }
                catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            }
            throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + m_Class.Name);
        }

        /// <summary>
        /// Empty here, while Unity's Dispose releases the Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }
}
