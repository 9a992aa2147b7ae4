// Stand-in for UnityEngine.ScriptableObject (no engine here): data objects; CreateInstance sends Awake and OnEnable unless a resource builder is making an asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        private static readonly List<ScriptableObject> s_Live = new List<ScriptableObject>();

        internal bool m_EnabledState;

        // Live instances that are not assets (for FindObjectOfType).
        internal static IEnumerable<ScriptableObject> LiveInstances
        {
            get
            {
                for (int i = 0; i < s_Live.Count; i++)
                {
                    if (!s_Live[i].m_Destroyed && !s_Live[i].m_IsAsset)
                    {
                        yield return s_Live[i];
                    }
                }
            }
        }

        internal static void ForgetLive()
        {
            s_Live.Clear();
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// This overload is private here, whereas Unity offers CreateInstance(Type) publicly
        /// alongside the generic form.
        /// </summary>
        private static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + (type == null ? "null" : type.Name) + " couldn't be created because it is not a ScriptableObject or is abstract.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Register(so);
            return so;
        }

        // Marks a new instance as asset or live object and, if live, sends Awake and OnEnable.
        internal static void Register(ScriptableObject so)
        {
            so.m_IsAsset = EngineHost.BuildingResource;
            s_Live.Add(so);
            if (!so.m_IsAsset)
            {
                ScriptInfo info = ScriptInfo.Get(so.GetType());
                ScriptInfo.Call(so, info.Awake);
                if (!so.m_Destroyed)
                {
                    so.m_EnabledState = true;
                    ScriptInfo.Call(so, info.OnEnable);
                }
            }
        }

        internal void EngineDestroy()
        {
            ScriptInfo info = ScriptInfo.Get(GetType());
            if (m_EnabledState)
            {
                m_EnabledState = false;
                ScriptInfo.Call(this, info.OnDisable);
            }
            if (!m_IsAsset)
            {
                ScriptInfo.Call(this, info.OnDestroy);
            }
            m_Destroyed = true;
            s_Live.Remove(this);
        }
    }
}
