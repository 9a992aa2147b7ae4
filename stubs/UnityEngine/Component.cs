// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (no engine here): what every component has, plus the engine hooks the other stand-ins override.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        // Awake has been sent (for scripts) or the component has been switched on once (for the rest).
        internal bool m_Awoken;

        // OnEnable has been sent and OnDisable not yet.
        internal bool m_EnabledState;

        // Added while a scene builder runs: Awake and OnEnable wait until the builder returns.
        internal bool m_DeferredAwake;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return (object)m_GameObject == null ? base.GetName() : m_GameObject.name;
        }

        internal override void SetName(string value)
        {
            if ((object)m_GameObject == null)
            {
                base.SetName(value);
            }
            else
            {
                m_GameObject.name = value;
            }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        internal T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        // ---- Hooks for the other stand-ins ----

        // Each fixed step, after the scripts' FixedUpdate, for live components on active objects (Behaviours only when enabled).
        internal virtual void EngineFixedUpdate()
        {
        }

        // Each frame, after the scripts' Update, on the same terms.
        internal virtual void EngineUpdate()
        {
        }

        // On each copy made by Instantiate, after its fields were copied; remap maps originals inside the clone to their copies.
        internal virtual void EngineAfterClone(Component original, Func<Object, Object> remap)
        {
        }

        // ---- Life cycle (driven by GameObject and EngineHost) ----

        internal virtual bool IsSwitchedOn
        {
            get { return true; }
        }

        // The object became active in the hierarchy (or the component was added to an active one).
        internal void EngineActivate()
        {
            if (m_Destroyed || m_DeferredAwake || m_IsAsset)
            {
                return;
            }
            if (!m_Awoken)
            {
                m_Awoken = true;
                SendAwake();
                if (m_Destroyed || !m_GameObject.m_ActiveInHierarchy)
                {
                    return;
                }
            }
            if (IsSwitchedOn && !m_EnabledState)
            {
                m_EnabledState = true;
                SendOnEnable();
            }
        }

        // The object became inactive in the hierarchy (or is being destroyed).
        internal void EngineDeactivate()
        {
            if (m_IsAsset)
            {
                return;
            }
            if (m_EnabledState)
            {
                m_EnabledState = false;
                SendOnDisable();
            }
            OnDeactivated();
        }

        internal virtual void SendAwake()
        {
        }

        internal virtual void SendOnEnable()
        {
        }

        internal virtual void SendOnDisable()
        {
        }

        internal virtual void SendOnDestroy()
        {
        }

        internal virtual void OnDeactivated()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_Destroyed || m_IsAsset || !m_Awoken || m_DeferredAwake || (object)m_GameObject == null || !m_GameObject.m_ActiveInHierarchy)
                {
                    return;
                }
                if (value && !m_EnabledState)
                {
                    m_EnabledState = true;
                    SendOnEnable();
                }
                else if (!value && m_EnabledState)
                {
                    m_EnabledState = false;
                    SendOnDisable();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_EnabledState && !m_Destroyed; }
        }

        internal override bool IsSwitchedOn
        {
            get { return m_Enabled; }
        }
    }
}
