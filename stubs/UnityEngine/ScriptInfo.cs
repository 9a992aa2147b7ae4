// Stand-in for Unity's script messaging (no engine here): finds the message methods of a script type by reflection once, and calls them the way Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds a script type's message methods by reflection, once per type (Get caches the result in
    /// s_Cache), and calls them. The constructor looks up the fixed lifecycle messages, while
    /// FindMessage looks up other names when asked, trying the zero- and one-parameter forms
    /// declared on the type or its bases, stopping at the engine's own base types. Call and
    /// CallWithArgument run a method, log any exception it throws against the target, and start an
    /// IEnumerator result as a coroutine on a MonoBehaviour not yet destroyed. CallFrameMessage
    /// discards the result.
    /// </summary>
    internal sealed class ScriptInfo
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, ScriptInfo> s_Cache = new Dictionary<Type, ScriptInfo>();

        private readonly Type m_Type;
        private readonly Dictionary<string, MethodInfo[]> m_ByName = new Dictionary<string, MethodInfo[]>();

        internal readonly MethodInfo Awake;
        internal readonly MethodInfo OnEnable;
        internal readonly MethodInfo Start;
        internal readonly MethodInfo Update;
        internal readonly MethodInfo FixedUpdate;
        internal readonly MethodInfo LateUpdate;
        internal readonly MethodInfo OnDisable;
        internal readonly MethodInfo OnDestroy;
        internal readonly MethodInfo OnApplicationQuit;

        private ScriptInfo(Type type)
        {
            m_Type = type;
            Awake = FindMethod("Awake", 0);
            OnEnable = FindMethod("OnEnable", 0);
            Start = FindMethod("Start", 0);
            Update = FindMethod("Update", 0);
            FixedUpdate = FindMethod("FixedUpdate", 0);
            LateUpdate = FindMethod("LateUpdate", 0);
            OnDisable = FindMethod("OnDisable", 0);
            OnDestroy = FindMethod("OnDestroy", 0);
            OnApplicationQuit = FindMethod("OnApplicationQuit", 0);
        }

        internal static ScriptInfo Get(Type type)
        {
            ScriptInfo info;
            if (!s_Cache.TryGetValue(type, out info))
            {
                info = new ScriptInfo(type);
                s_Cache[type] = info;
            }
            return info;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // The most derived instance method of that name and parameter count, any visibility.
        private MethodInfo FindMethod(string name, int parameterCount)
        {
            for (Type t = m_Type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract && m.GetParameters().Length == parameterCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private MethodInfo[] Lookup(string name)
        {
            MethodInfo[] found;
            if (!m_ByName.TryGetValue(name, out found))
            {
                found = new MethodInfo[] { FindMethod(name, 0), FindMethod(name, 1) };
                m_ByName[name] = found;
            }
            return found;
        }

        // A method for SendMessage/Invoke: with one parameter when a value is given, else with none (either as fallback).
        internal MethodInfo FindMessage(string name, bool hasValue)
        {
            MethodInfo[] found = Lookup(name);
            return hasValue ? (found[1] ?? found[0]) : (found[0] ?? found[1]);
        }

        // Calls a message without arguments; an exception is logged as Unity does, and an IEnumerator result runs as a coroutine.
        internal static void Call(Object target, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            object result = Invoke(target, method, null);
            StartIfCoroutine(target, result);
        }

        // Calls a per-frame message (Update and the like), whose result is ignored.
        internal static void CallFrameMessage(Object target, MethodInfo method)
        {
            Invoke(target, method, null);
        }

        internal static void CallWithArgument(Object target, MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type parameterType = parameters[0].ParameterType;
                if (value == null && parameterType.IsValueType)
                {
                    value = Activator.CreateInstance(parameterType);
                }
                else if (value != null && !parameterType.IsInstanceOfType(value))
                {
                    Debug.LogError("Failed to call function " + method.Name + " of class " + target.GetType().Name + ": the argument is a " + value.GetType().Name + ", not a " + parameterType.Name + ".");
                    return;
                }
                args = new object[] { value };
            }
            object result = Invoke(target, method, args);
            StartIfCoroutine(target, result);
        }

        private static object Invoke(Object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        private static void StartIfCoroutine(Object target, object result)
        {
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && (object)mb != null && !mb.m_Destroyed)
            {
                mb.StartCoroutine(routine);
            }
        }
    }
}
