// Stand-in for NGUI's EventDelegate (not available here): a callback kept in a list (onClick, onChange, onFinished), either a code delegate or a target script and method name as the inspector sets them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One entry of an NGUI event list. A code Callback is not serialised (as in Unity, Instantiate
/// does not copy it); a target and method name are, so a prefab can carry them.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>
    /// An argument for a target method: obj itself, or the value of obj's field or property
    /// named field.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        private UnityEngine.Object obj;

        private string field;

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        internal object value
        {
            get
            {
                if (obj == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(this.field))
                {
                    return obj;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (Type t = obj.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(this.field, flags | BindingFlags.DeclaredOnly);
                    if (f != null)
                    {
                        return f.GetValue(obj);
                    }
                    PropertyInfo p = t.GetProperty(this.field, flags | BindingFlags.DeclaredOnly);
                    if (p != null)
                    {
                        return p.GetValue(obj, null);
                    }
                }
                return null;
            }
        }
    }

    [SerializeField]
    MonoBehaviour mTarget;

    [SerializeField]
    string mMethodName;

    [SerializeField]
    Parameter[] mParameters;

    [NonSerialized]
    Callback mCallback;

    private EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public Parameter[] parameters
    {
        get { return mParameters; }
        set { mParameters = value; }
    }

    void Set(Callback call)
    {
        mCallback = call;
        mTarget = null;
        mMethodName = null;
        mParameters = null;
    }

    void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
        mParameters = null;
    }

    /// <summary>Calls the callback, or the target's method; false when there was nothing to call.</summary>
    bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
        if (method == null)
        {
            Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
            return false;
        }
        ParameterInfo[] infos = method.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < args.Length; i++)
        {
            if (mParameters != null && i < mParameters.Length && mParameters[i] != null)
            {
                args[i] = mParameters[i].value;
            }
        }
        method.Invoke(mTarget, args);
        return true;
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == name)
                {
                    return m;
                }
            }
        }
        return null;
    }

    bool Matches(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    /// <summary>
    /// Runs every entry of the list in order. An entry may change the list while it runs (add,
    /// remove, Set); the walk then goes on from the entry that now follows.
    /// </summary>
    internal static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del == null)
            {
                list.RemoveAt(i);
                continue;
            }
            del.Execute();
            if (i >= list.Count)
            {
                break;
            }
            if (list[i] != del)
            {
                continue;
            }
            i++;
        }
    }

    /// <summary>Clears the list and puts the callback in it.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    /// <summary>Adds the callback unless the list already holds it; returns its entry.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Matches(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Removes the entry of that callback; false when the list did not hold it.</summary>
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

}
