// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass): instead of the JVM,
// calls are dispatched by name to small C# objects standing in for the Java side. A Java class
// is the C# class marked [JavaClass("its.java.Name")]; its static members answer GetStatic and
// CallStatic.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class AndroidJavaObject
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private readonly Type _type;

        /// <summary>The C# object standing in for the Java one (null for a class's statics).</summary>
        public object Target { get; }

        public AndroidJavaObject(object target) : this(target, target.GetType()) { }

        protected AndroidJavaObject(object target, Type type)
        {
            Target = target;
            _type = type;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Convert<T>(Invoke(methodName, args));
        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
        public T Get<T>(string fieldName) => Convert<T>(Read(fieldName));
        public T GetStatic<T>(string fieldName) => Convert<T>(Read(fieldName));

        public override string ToString() => Target?.ToString() ?? _type.Name;

        private object Invoke(string name, object[] args)
        {
            // A method is matched by name and argument count alone, and the first one found wins;
            // Unity instead picks the Java method by a signature built from the argument types. A
            // miss throws a plain Exception here, where Unity throws AndroidJavaException.
            var method = _type.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
                         ?? throw new Exception("java.lang.NoSuchMethodError: " + name);
            return method.Invoke(method.IsStatic ? null : Target, args);
        }

        private object Read(string name)
        {
            var field = _type.GetField(name, Any);
            if (field != null) return field.GetValue(field.IsStatic ? null : Target);
            var property = _type.GetProperty(name, Any) ?? throw new Exception("java.lang.NoSuchFieldError: " + name);
            return property.GetValue(property.GetMethod.IsStatic ? null : Target);
        }

        private static T Convert<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return value == null ? default : (T) (object) (value as AndroidJavaObject ?? new AndroidJavaObject(value));
            return value == null ? default : (T) System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Find(className)) { }

        private static Type Find(string className)
            => typeof(AndroidJavaClass).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<JavaClassAttribute>()?.Name == className)
               ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
    }
}
