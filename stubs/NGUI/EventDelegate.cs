// Replacement for NGUI's EventDelegate: a callback, or a target component and a method name, run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCachedCallback;
    /// <summary>Arguments of the method (NGUI's parameters), for methods that take them.</summary>
    [NonSerialized] public object[] parameters;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCachedCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    public bool Execute()
    {
        if (mCachedCallback != null) { mCachedCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        int n = parameters == null ? 0 : parameters.Length;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == mMethodName && m.GetParameters().Length == n)
                {
                    object r = m.Invoke(mTarget, parameters);
                    if (r is System.Collections.IEnumerator e) mTarget.StartCoroutine(e);
                    return true;
                }
        Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + " taking " + n + " arguments");
        return false;
    }

    /// <summary>
    /// This stub has no one-shot handling: NGUI removes a delegate marked oneShot from the list
    /// after it runs, while this stub runs each non-null entry and leaves the list as it is.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null) list[i].Execute();
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        Add(list, del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && (d == ev || (d.mCachedCallback == null && ev.mCachedCallback == null && d.mTarget == ev.mTarget && d.mMethodName == ev.mMethodName)))
                return;
        list.Add(ev);
    }
}
