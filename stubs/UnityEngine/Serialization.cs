// Stand-in for Unity's serializer: which fields it keeps, what its loader gives a field left null,
// how the container's InstantiatePrefab clones a hierarchy, and JsonUtility (Newtonsoft.Json
// underneath).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class SerializedData
    {
        /// <summary>
        /// Blank fills stop four levels deep in this stub, while Unity's serializer nests
        /// serialized classes up to ten levels before it stops.
        /// </summary>
        private const int MaxDepth = 4;
        private static readonly Dictionary<Type, FieldInfo[]> Cache = new Dictionary<Type, FieldInfo[]>();
        /// <summary>The blank children made for fields, dropped when the host sets the field.</summary>
        public static readonly HashSet<GameObject> Blanks = new HashSet<GameObject>();
        [ThreadStatic] private static int _depth;

        /// <summary>Public or [SerializeField] instance fields, not [NonSerialized], readonly or delegates.</summary>
        public static FieldInfo[] Fields(Type type)
        {
            if (Cache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            // The fields are chosen by modifiers and attributes alone. Unity also skips fields
            // whose type it cannot serialize, such as a Dictionary or a class without
            // [Serializable]. This stub keeps any public field of any type, including for
            // JsonUtility.
            for (var t = type; t != null && t != typeof(object) && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly
                                && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return Cache[type] = list.ToArray();
        }

        /// <summary>
        /// What Unity's loader gives a serialized field left null: "" for a string, an empty array
        /// or list, a new UnityEvent or [Serializable] object, blank art, and for a component or
        /// GameObject reference a blank child GameObject carrying it (the prefab's data is not here).
        /// </summary>
        public static void FillNulls(object target, int depth)
        {
            var owner = (target as Component)?.gameObject;
            foreach (var field in Fields(target.GetType()))
            {
                if (field.GetValue(target) != null) continue;
                var value = Blank(field.FieldType, field.Name.TrimStart('_'), owner, depth);
                if (value != null) field.SetValue(target, value);
            }
        }

        private static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsAbstract || type.IsInterface) return null;
            if (type == typeof(AnimationCurve)) return AnimationCurve.Linear(0, 0, 1, 1);
            if (typeof(UnityEvent).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            // A null GameObject or component reference gets a new blank child here. Unity's loader
            // leaves such a reference null.
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                if (owner == null || depth >= MaxDepth) return null;
                var child = new GameObject(name);
                child.transform.SetParent(owner.transform);
                Blanks.Add(child);
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Transform)) return child.transform;
                _depth = depth + 1;
                try { return child.AddComponent(type, false); }
                finally { _depth = depth; }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                var blank = (Object) Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            if (type.IsDefined(typeof(SerializableAttribute)) && !type.IsValueType && depth < MaxDepth)
            {
                var plain = New(type);
                FillNulls(plain, depth + 1);
                return plain;
            }
            return null;
        }

        internal static int Depth => _depth;

        public static object New(Type type)
            => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
    }

    internal static class Cloner
    {
        public static GameObject Instantiate(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var clone = CloneObject(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            if (parent != null) clone.transform.Attach(parent);
            return clone;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActiveRaw(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                var copy = (Component) Activator.CreateInstance(component.GetType(), true);
                copy.Owner = clone;
                clone.Components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.Children)
                CloneObject(child.gameObject, map).transform.Attach(clone.transform);
            return clone;
        }

        /// <summary>The engine's own components keep all their state; scripts their serialized fields.</summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                var fields = t.Assembly == typeof(Object).Assembly
                    ? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized && !f.IsInitOnly)
                    : SerializedData.Fields(t).Where(f => f.DeclaringType == t);
                foreach (var field in fields) field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList) Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                case UnityEvent unityEvent:
                    var newEvent = (UnityEvent) Activator.CreateInstance(value.GetType());
                    newEvent.Listeners = unityEvent.Listeners.Select(l => map.TryGetValue(l.Call.Target ?? "", out var target)
                        ? (Delegate.CreateDelegate(l.Call.GetType(), target, l.Call.Method), l.Args)
                        : l).ToList();
                    return newEvent;
            }
            var type = value.GetType();
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute))) return value;
            var plain = SerializedData.New(type);
            CopyFields(value, plain, map);
            return plain;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContract(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Settings);

        /// <summary>Unity's rules: the serialized fields only, and no constructor runs.</summary>
        private class UnityContract : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
                => SerializedData.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.OverrideCreator = null;
                    contract.CreatorParameters.Clear();
                }
                return contract;
            }
        }
    }
}
