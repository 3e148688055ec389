/*
 * Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
 * Behaviour, MonoBehaviour, Transform, RectTransform): only the members the scripts call, with the
 * runtime rules they rely on. A destroyed object compares equal to null; activation sends Awake
 * once and OnEnable, deactivation OnDisable and stops coroutines; Instantiate clones a hierarchy,
 * copying public and [SerializeField] fields and remapping references inside the clone. The
 * lifecycle and the frame loop live in Engine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return _destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives the bare name. Unity's ToString adds the type in parentheses after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            // Any object is kept by moving its whole root hierarchy. Unity acts only on root
            // objects and warns for the others.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            Engine.KeepAcrossLoads(go.transform.root.gameObject);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored here, while Unity gives the clone that rotation.
            T copy = Instantiate(original, null);
            GameObject go = copy as GameObject ?? (copy as Component).gameObject;
            go.transform.position = position;
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            }
            Engine.AddRoot(clone);
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.transform.localPosition = source.transform.localPosition;
            Engine.Activate(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            // Clones keep their source's name. Unity appends "(Clone)" to the name of the
            // instantiated root.
            var copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy._activeSelf = source._activeSelf;
            copy.transform.ReplaceWith(source.transform.GetType());
            map[source] = copy;
            foreach (Component c in source._components)
            {
                map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform._children)
            {
                Transform cc = Clone(child.gameObject, map).transform;
                cc._parent = copy.transform;
                copy.transform._children.Add(cc);
            }
            return copy;
        }

        // Unity's own components keep all their state in a clone; scripts keep their serialized fields.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? !f.IsDefined(typeof(NonSerializedAttribute), false) : Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return !ReferenceEquals(o, null) && map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is ICloneState s) return s.CloneWith(map);
            // Lists and other class instances come back as they are, so the original and the clone
            // share them. Unity's serialization gives the clone its own copies.
            return value;
        }
    }

    /// <summary>Stand-in state that a clone copies with its Unity references remapped.</summary>
    internal interface ICloneState
    {
        object CloneWith(Dictionary<Object, Object> map);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _prefab;
        Transform _transform;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { Engine.AddRoot(this); }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                if (t == typeof(RectTransform)) _transform.ReplaceWith(t);
                else if (t != typeof(Transform)) AddComponent(t);
            }
        }

        internal GameObject(string name, bool detached)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
        }

        internal void SetTransform(Transform t) { _transform = t; }

        internal Component Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            return c;
        }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed) return false;
                Transform p = _transform.parent;
                return p == null ? Engine.IsLive(this) : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            if (value)
            {
                _activeSelf = true;
                Engine.Activate(this);
            }
            else
            {
                bool wasLive = activeInHierarchy;
                _activeSelf = false;
                if (wasLive) Engine.Deactivate(this);
            }
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in _components)
            {
                if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            Engine.Activate(this);
            return c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public bool CompareTag(string t) { return _gameObject.CompareTag(t); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }

        [NonSerialized] internal bool _awoken, _live, _started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 position
        {
            // World position is the sum of local positions up the parent chain. Parent rotation
            // and scale are ignored here, while Unity applies both.
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, _parent)) return;
            bool wasLive = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (_parent != null) _parent._children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            _parent = newParent;
            if (newParent != null) newParent._children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            bool isLive = gameObject.activeInHierarchy;
            if (wasLive && !isLive) Engine.Deactivate(gameObject);
            else if (!wasLive && isLive) Engine.Activate(gameObject);
        }

        public void Translate(Vector3 translation) { position = position + translation; }

        /// <summary>
        /// Iterates a snapshot, so children moved during the loop are still visited. Unity walks
        /// the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }

        // A GameObject made with RectTransform swaps its Transform for one, as Unity does.
        internal void ReplaceWith(Type type)
        {
            if (type == GetType()) return;
            var t = (Transform)Activator.CreateInstance(type);
            GameObject go = gameObject;
            go._components[go._components.IndexOf(this)] = t;
            t._gameObject = go;
            go.SetTransform(t);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// These offsets, anchoredPosition and sizeDelta are stored independently. In Unity,
        /// setting one of them changes the others.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Anchors start at (0, 0) here. A RectTransform that Unity creates starts with both
        /// anchors at (0.5, 0.5).
        /// </summary>
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        /// <summary>
        /// The rect sits at (0, 0) with sizeDelta as its size. Unity offsets it by the pivot and
        /// adds the anchors' share of the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
