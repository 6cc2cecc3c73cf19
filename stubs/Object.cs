// Stand-in for Unity (the engine is not rebuilt): Object, Component, MonoBehaviour, GameObject,
// Transform and ScriptableObject, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is object && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Clones the GameObject of original, its components and children.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var component = original as Component;
            // The rotation argument is ignored in this stub; Unity applies it to the clone.
            var clone = (original as GameObject ?? component.gameObject).Clone(null, position);
            return component ? (T)(Object)clone.components[component.gameObject.components.IndexOf(component)] : clone as T;
        }

        /// <summary>
        /// Takes effect at once here, even in the middle of a frame; Unity destroys the object only
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (var component in go.components.ToArray()) Destroy(component);
                go.transform.parent = null;
                GameObject.scene.Remove(go);
            }
            else if (obj is Component component && !component.destroyed)
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour && component.gameObject.activeInHierarchy) behaviour.Call("OnDisable");
                if (behaviour && behaviour.awoken) behaviour.Call("OnDestroy");
                component.gameObject.components.Remove(component);
            }
            if (obj) obj.destroyed = true;
        }

        /// <summary>As Unity's serializer does: null public fields of serialized types get empty instances.</summary>
        internal static object Fill(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = field.FieldType;
                if (field.GetValue(target) != null) continue;
                if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsClass && !type.IsAbstract && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false)
                    && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type))
                    field.SetValue(target, Fill(Activator.CreateInstance(type)));
            }
            return target;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            // Inactive children are searched too; Unity's GetComponentInChildren skips inactive
            // objects unless told otherwise.
            foreach (var child in transform.children)
            {
                var found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, so moving a parent does not move its children here; in Unity, position is
        /// the world position worked out from the hierarchy.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal bool awoken, started;
        private List<(string method, float due, float repeat)> invokes = new List<(string, float, float)>();

        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out var info))
            {
                methods[key] = info = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            }
            info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (!destroyed) Call("OnEnable");
        }

        internal void ClearState()
        {
            awoken = started = false;
            invokes = new List<(string, float, float)>();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));

        public void CancelInvoke() => invokes.Clear();

        internal void RunInvokes()
        {
            var current = invokes;
            for (int i = 0; i < current.Count && current == invokes && this && gameObject.activeInHierarchy; i++)
            {
                var (method, due, repeat) = current[i];
                if (Time.time + 0.001f < due) continue;
                current[i] = (method, due + repeat, repeat);
                Call(method);
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => (T)Fill(new T());
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(require.type.IsInstanceOfType)) AddComponent(require.type);
            }
            var component = (Component)Fill(Activator.CreateInstance(type));
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) ActiveChanged(value);
        }

        private void ActiveChanged(bool active)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour) continue;
                if (active) behaviour.Enable();
                else behaviour.Call("OnDisable");
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.ActiveChanged(active);
            }
        }

        /// <summary>Calls methodName on every MonoBehaviour of this object that has it, private ones too.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Nothing happens when no behaviour has the method; Unity by default logs an error in
            // that case.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.Call(methodName, value);
        }

        internal GameObject Clone(Transform parent, Vector3 position)
        {
            var clone = new GameObject(name + (parent ? "" : "(Clone)")) { tag = tag, activeSelf = false };
            clone.transform.position = position;
            clone.transform.localScale = transform.localScale;
            clone.transform.parent = parent;
            foreach (var component in components.Skip(1))
            {
                // A shallow copy, so list and array fields stay shared with the original, while
                // Unity copies serialized values into the clone.
                var copy = (Component)component.Copy();
                copy.gameObject = clone;
                (copy as MonoBehaviour)?.ClearState();
                clone.components.Add(copy);
            }
            foreach (var child in transform.children) child.gameObject.Clone(clone.transform, child.position);
            clone.SetActive(activeSelf);
            return clone;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
