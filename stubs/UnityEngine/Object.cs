// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour):
// destroyed objects compare equal to null, components live on game objects, and prefab nodes
// (objects loaded as assets, the boot scene's root and what is found under them) make a missing
// child on Find and add a missing component on GetComponent, as the prefabs that are not written would hold them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextInstanceId = 1;
        private readonly int _instanceId = _nextInstanceId++;
        private string _name;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x._destroyed;
            bool yNull = (object)y == null || y._destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && _destroyed;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            // Only the short type name goes in the parentheses here, so a GameObject prints as
            // "Cube (GameObject)", whereas Unity uses the full type name and prints "Cube
            // (UnityEngine.GameObject)".
            return _name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            EngineLoop.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            EngineLoop.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate<Object>(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go)
            {
                return (T)(Object)GameObject.CloneTree(go, null);
            }
            if (original is Component c)
            {
                GameObject clone = GameObject.CloneTree(c.gameObject, null);
                int index = c.gameObject._components.IndexOf(c);
                return (T)(Object)clone._components[index];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        internal object CloneRaw()
        {
            return MemberwiseClone();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _isPrefabNode;
        private readonly Transform _transform;

        public GameObject(string name) : this(name, false) { }

        /// <summary>
        /// The noTransform argument is ignored, so every GameObject made here gets a Transform as
        /// its first component.
        /// </summary>
        internal GameObject(string name, bool noTransform)
        {
            this.name = name;
            _transform = new Transform();
            _transform.Attach(this);
            _components.Add(_transform);
            EngineLoop.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when a tag has not
        /// been defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        /// <summary>Unity 4 shortcut to the AudioSource on this object.</summary>
        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        /// <summary>Unity 4 shortcut to the Collider2D on this object.</summary>
        public Collider2D collider2D
        {
            get { return GetComponent<Collider2D>(); }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_isAsset || _destroyed) return false;
                Transform p = _transform.parent;
                return _activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        /// <summary>True on prefab nodes: the boot root, asset objects and what is found or cloned under them.</summary>
        public bool isPrefabNode
        {
            get { return _isPrefabNode; }
            set
            {
                if (value && !_isPrefabNode)
                {
                    _isPrefabNode = true;
                    PrefabData.Apply(this);
                }
                _isPrefabNode = value;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive) EngineLoop.OnActiveChanged(this, isActive);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in _transform) child.gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponent(componentType, null);
        }

        /// <summary>Adds a component whose values are set before it wakes, as a deserialized prefab's are.</summary>
        internal Component AddComponent(Type componentType, Action<Component> init)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            if (init != null) init(c);
            _components.Add(c);
            EngineLoop.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            }
            // Unity returns null when no component matches, but on a prefab node this stub adds a
            // new component of that concrete type and returns it. Abstract types, interfaces and
            // types that are not components still give null here.
            if (_isPrefabNode && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
            {
                return AddComponent(type);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !_isAsset) return;
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            foreach (Transform child in _transform) child.gameObject.CollectInChildren(list, includeInactive);
        }

        /// <summary>
        /// This walks every ancestor whether it is active or not, whereas Unity's
        /// GetComponentInParent skips inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject._components)
                {
                    if (!c._destroyed && c is T found) return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in _components.ToArray())
            {
                if (c._destroyed || !(c is MonoBehaviour)) continue;
                received |= EngineLoop.CallMessage(c, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in _transform) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        /// <summary>Clones a tree as Instantiate does: components are copied and references inside the tree point at the copies.</summary>
        internal static GameObject CloneTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneNode(original, parent, map);
            clone.name = original.name + "(Clone)";
            foreach (Object copy in new List<Object>(map.Values))
            {
                if (copy is Component c && !(c is Transform)) RemapFields(c, map);
            }
            if (clone.activeInHierarchy) EngineLoop.OnActiveChanged(clone, true);
            return clone;
        }

        private static GameObject CloneNode(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, true);
            go._activeSelf = original._activeSelf;
            go._isPrefabNode = original._isPrefabNode;
            go.tag = original.tag;
            go.layer = original.layer;
            map[original] = go;
            map[original._transform] = go._transform;
            go._transform.CopyLocalFrom(original._transform);
            if (parent != null) go._transform.SetParentQuiet(parent);
            foreach (Component c in original._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component copy = (Component)c.CloneRaw();
                copy.Attach(go);
                copy.ResetEngineState();
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original._transform)
            {
                CloneNode(child.gameObject, go._transform, map);
            }
            return go;
        }

        private static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    }
                    else if (value is System.Collections.IList list && !f.FieldType.IsArray && f.FieldType.IsGenericType)
                    {
                        var copy = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                        {
                            copy.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        internal virtual void ResetEngineState() { }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set
            {
                if (_gameObject != null) _gameObject.name = value;
                else base.name = value;
            }
        }

        /// <summary>Unity 4 shortcut to the AudioSource on the same object.</summary>
        public AudioSource audio
        {
            get { return _gameObject.GetComponent<AudioSource>(); }
        }

        /// <summary>Unity 4 shortcut to the Camera on the same object.</summary>
        public Camera camera
        {
            get { return _gameObject.GetComponent<Camera>(); }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                EngineLoop.OnEnabledChanged(this, value);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }
}
