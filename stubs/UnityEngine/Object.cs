// Stand-in for Unity: Object and GameObject (hierarchy, activation, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Object mimics Unity's null for destroyed objects: once destroyed, an object compares equal
    /// to null and converts to false. GameObject keeps its components in a list with the Transform
    /// first, and it registers itself with Engine unless it is built as an asset. GameObject.Find
    /// and FindObjectOfType skip objects that are not active in the hierarchy.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// ToString prints the short type name, as in "Cube (Transform)", where Unity prints the
        /// namespaced one, "Cube (UnityEngine.Transform)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Engine.Instantiate(original);
            Transform t = o is GameObject g ? g.transform : ((Component)o).transform;
            t.position = position;
            t.rotation = rotation;
            return o;
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool dontDestroy;
        /// <summary>Prefab asset: not in the world, gets no messages.</summary>
        internal bool isAsset;
        /// <summary>Stands in for missing scene/prefab content: Find and GetComponent fill what is missing.</summary>
        internal bool placeholder;
        readonly Transform _transform;

        public int layer;
        /// <summary>
        /// tag is a plain field, so any string is accepted; Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            if (!isAsset) Engine.objects.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return !isAsset && activeChain; } }
        internal bool activeChain { get { return selfActive && (_transform.parent == null || _transform.parent.gameObject.activeChain); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActivationChanged(this, was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type t = Engine.FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no type " + className); return null; }
            return AddComponent(t);
        }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type, false); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return placeholder ? Engine.AddPlaceholderComponent(this, type) : null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            T found = Find<T>(this);
            if (found == null && placeholder && activeChain) return (T)(object)Engine.AddPlaceholderComponent(this, typeof(T));
            return found;
        }
        static T Find<T>(GameObject go)
        {
            if (!go.activeChain) return default(T);
            foreach (Component c in go.components)
                if (c is T t) return t;
            foreach (Transform child in go._transform.children)
            {
                T found = Find<T>(child.gameObject);
                if (found != null) return found;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeChain) return;
            foreach (Component c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go._transform.children)
                Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// A name containing a slash is compared whole here, while Unity's Find treats it as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        // Unity 4 shortcuts
        public Camera camera { get { return Engine.Get<Camera>(this); } }
        public AudioSource audio { get { return Engine.Get<AudioSource>(this); } }
        public Collider2D collider2D { get { return Engine.Get<Collider2D>(this); } }
    }
}
