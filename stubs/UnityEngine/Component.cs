// Stand-in for Unity: Component, Behaviour, MonoBehaviour (coroutines, Invoke), yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Nearly every Component member forwards to its GameObject through go; Behaviour sends
    /// OnEnable or OnDisable when enabled changes, but only after awakening and while active in the
    /// hierarchy, and MonoBehaviour passes coroutines and Invoke on to Engine.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }

        // Unity 4 shortcuts
        public Camera camera { get { return go.camera; } }
        public AudioSource audio { get { return go.audio; } }
        public Collider2D collider2D { get { return go.collider2D; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awakened, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awakened && go.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value));
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeAt;
        internal int readyFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }
    /// <summary>
    /// The menu path given to AddComponentMenu is dropped here, while Unity's attribute keeps it
    /// for the editor's Add Component menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
