// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and Transform:
// the parts of Unity's scene graph that the game's scripts call. Messages are sent by Host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { HideInHierarchy = 1 }

    public class Object
    {
        private string _name;
        [NonSerialized] internal bool Destroyed;

        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        /// <summary>Unity's rule: a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            var aNull = ReferenceEquals(a, null) || a.Destroyed;
            var bNull = ReferenceEquals(b, null) || b.Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Takes effect at once: OnDestroy runs and the object reads as null right away, where
        /// Unity waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is Component component && !(obj is Transform))
            {
                Host.Send(component, "OnDestroy");
                component.gameObject.Components.Remove(component);
                component.Destroyed = true;
                return;
            }
            if (obj is GameObject go) go.DestroyHierarchy();
            else obj.Destroyed = true;
        }

        /// <summary>
        /// Does nothing here; Unity moves the object's root into a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { Owner = this };
            Components.Add(transform);
            Host.Roots.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !Destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void SetActiveRaw(bool value) => _activeSelf = value;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var was = activeInHierarchy;
            _activeSelf = value;
            if (!was && activeInHierarchy) Host.Activated(this);
            else if (was && !activeInHierarchy) Host.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));

        public Component AddComponent(Type type) => AddComponent(type, true);

        internal Component AddComponent(Type type, bool awake)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.Type) == null) AddComponent(require.Type, awake);
            var component = (Component) Activator.CreateInstance(type, true);
            component.Owner = this;
            Components.Add(component);
            SerializedData.FillNulls(component, SerializedData.Depth);
            if (awake && activeInHierarchy) Host.Awake(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Descendants(this).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.Components).OfType<T>().ToArray();

        internal static IEnumerable<GameObject> Descendants(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.Children.ToList())
            foreach (var go in Descendants(child.gameObject))
                yield return go;
        }

        /// <summary>Calls the named method on every script of this object, as Unity's SendMessage.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in Components.OfType<Behaviour>().ToList()) Host.Send(c, methodName, value);
        }

        /// <summary>
        /// Matches the whole name only; Unity also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
            => Host.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        internal void DestroyHierarchy()
        {
            foreach (var go in Descendants(this).ToList())
            {
                foreach (var c in go.Components.ToList()) Host.Send(c, "OnDestroy");
                go.Destroyed = true;
                foreach (var c in go.Components) c.Destroyed = true;
            }
            transform.SetParent(null);
            Host.Roots.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject Owner;

        public GameObject gameObject => Owner;
        public Transform transform => Owner.transform;
        public override string name { get => Owner.name; set => Owner.name = value; }
        public string tag { get => Owner.tag; set => Owner.tag = value; }

        public T GetComponent<T>() => Owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => Owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool Awoken;
        [NonSerialized] internal bool Started;
    }

    public class Transform : Component
    {
        [NonSerialized] private Transform _parent;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();

        /// <summary>Parents without sending messages, while a clone is being built.</summary>
        internal void Attach(Transform value)
        {
            _parent = value;
            value.Children.Add(this);
            Host.Roots.Remove(gameObject);
        }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        /// <summary>
        /// Keeps localPosition, so the world position moves; Unity's SetParent and parent setter
        /// keep the world position by default.
        /// </summary>
        public void SetParent(Transform value)
        {
            var was = gameObject.activeInHierarchy;
            _parent?.Children.Remove(this);
            _parent = value;
            if (value != null)
            {
                value.Children.Add(this);
                Host.Roots.Remove(gameObject);
            }
            else if (!Destroyed) Host.Roots.Add(gameObject);
            if (!was && gameObject.activeInHierarchy) Host.Activated(gameObject);
        }

        /// <summary>World position: parents scale and rotate their children as in Unity.</summary>
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.LossyScale, localPosition);
            set => localPosition = _parent == null ? value : Vector3.Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.LossyScale);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        private Vector3 LossyScale => _parent == null ? localScale : Vector3.Scale(_parent.LossyScale, localScale);

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 0) rotation = Quaternion.LookRotation(direction);
        }
    }
}
