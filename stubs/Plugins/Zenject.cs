// Stand-in for the Zenject plug-in (vendored under Plugins.Extensions.Zenject): a container that
// binds instances and interfaces, builds each unbound class once through its constructor, injects
// [Inject] fields and methods, makes components on new GameObjects and instantiates prefabs; and
// the typed signals.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Plugins.Extensions.Zenject.Source.Usage
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute { }
}

namespace Plugins.Extensions.Zenject.Source.Main
{
    using Plugins.Extensions.Zenject.Source.Usage;

    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Type> _concretes = new Dictionary<Type, Type>();

        public DiContainer()
        {
            BindInstance(this);
        }

        public void BindInstance<T>(T instance) => _instances[typeof(T)] = instance;

        /// <summary>Whoever asks for TContract gets the single TConcrete.</summary>
        public void Bind<TContract, TConcrete>() where TConcrete : TContract => _concretes[typeof(TContract)] = typeof(TConcrete);

        public T Resolve<T>() => (T) Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (_instances.TryGetValue(type, out var instance)) return instance;
            if (_concretes.TryGetValue(type, out var concrete)) return _instances[type] = Resolve(concrete);
            if (type.IsAbstract || type.IsInterface) throw new InvalidOperationException("Unable to resolve " + type);
            // This stub builds a class that has no binding, caches it and hands that same object
            // to later requests, where Zenject's Resolve throws for an unbound type.
            if (typeof(Component).IsAssignableFrom(type)) return InstantiateComponentOnNewGameObject(type);
            var constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                .OrderByDescending(c => c.IsDefined(typeof(InjectAttribute)))
                .ThenByDescending(c => c.GetParameters().Length).First();
            var made = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            _instances[type] = made;
            Inject(made);
            return made;
        }

        /// <summary>Fills [Inject] fields, then calls [Inject] methods, base class first.</summary>
        public void Inject(object target)
        {
            var chain = new List<Type>();
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var type in chain)
            {
                // Only fields and methods are injected here; [Inject] properties, which Zenject
                // fills, are skipped.
                foreach (var field in type.GetFields(Members).Where(f => f.IsDefined(typeof(InjectAttribute))))
                    field.SetValue(target, Resolve(field.FieldType));
                foreach (var method in type.GetMethods(Members).Where(m => m.IsDefined(typeof(InjectAttribute))))
                    method.Invoke(target, method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }

        /// <summary>Injects every script of the object and its children, as the scene's context does.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var script in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Inject(script);
        }

        private Component InstantiateComponentOnNewGameObject(Type type)
        {
            var component = new GameObject(type.Name).AddComponent(type, false);
            _instances[type] = component;
            InjectGameObject(component.gameObject);
            Host.Activated(component.gameObject);
            return component;
        }

        /// <summary>Clones the prefab under the parent, injects the clone, then wakes it.</summary>
        public GameObject InstantiatePrefab(Object prefab, Transform parent)
        {
            var source = prefab as GameObject ?? ((Component) prefab).gameObject;
            var clone = Cloner.Instantiate(source, parent);
            InjectGameObject(clone);
            if (clone.activeInHierarchy) Host.Activated(clone);
            return clone;
        }
    }
}

namespace Plugins.Extensions.Zenject.OptionalExtras.Signals
{
    public abstract class Signal<TDerived>
    {
        private readonly List<Action> _listeners = new List<Action>();
        public void Listen(Action listener) => _listeners.Add(listener);
        public void Unlisten(Action listener) => _listeners.Remove(listener);
        public void Fire() { foreach (var listener in _listeners.ToList()) listener(); }
    }

    public abstract class Signal<T1, TDerived>
    {
        private readonly List<Action<T1>> _listeners = new List<Action<T1>>();
        /// <summary>
        /// The one- and two-argument signals have no Unlisten here, unlike Zenject's, so their
        /// listeners stay for the signal's life.
        /// </summary>
        public void Listen(Action<T1> listener) => _listeners.Add(listener);
        public void Fire(T1 p1) { foreach (var listener in _listeners.ToList()) listener(p1); }
    }

    public abstract class Signal<T1, T2, TDerived>
    {
        private readonly List<Action<T1, T2>> _listeners = new List<Action<T1, T2>>();
        public void Listen(Action<T1, T2> listener) => _listeners.Add(listener);
        public void Fire(T1 p1, T2 p2) { foreach (var listener in _listeners.ToList()) listener(p1, p2); }
    }
}
