// Stand-in for UnityEngine.GameObject (no engine here): components, tag, layer, active state with Awake/OnEnable/OnDisable, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy;
        internal bool m_DontDestroyOnLoad;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject(string name)
            : this(name, new Type[0])
        {
        }

        private GameObject(string name, params Type[] components)
        {
            bool wantsRect = false;
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t == typeof(RectTransform))
                    {
                        wantsRect = true;
                    }
                }
            }
            Setup(name, wantsRect ? new RectTransform() : new Transform());
            EngineHost.RegisterNewGameObject(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != null && !typeof(Transform).IsAssignableFrom(t))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        // Bare object for Instantiate: the clone supplies its own Transform and registers itself.
        internal GameObject(string name, Transform transform)
        {
            Setup(name, transform);
        }

        private void Setup(string name, Transform transform)
        {
            this.name = name;
            m_IsAsset = EngineHost.BuildingResource;
            m_Transform = transform;
            transform.m_GameObject = this;
            transform.m_IsAsset = m_IsAsset;
            m_Components.Add(transform);
            // A new root is active at once (with no components yet, nothing to tell).
            m_ActiveInHierarchy = true;
        }

        // Live scene objects (no assets, nothing destroyed), in creation order.
        internal static IEnumerable<GameObject> AllInScene
        {
            get { return EngineHost.EnumerateSceneObjects(); }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is taken as a tag here, and null or empty becomes "Untagged", unlike
            // Unity, which rejects a tag not defined in the tag manager with an error.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                m_Layer = value;
            }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveInHierarchy; }
        }

        internal bool CompareTag(string tag)
        {
            // This is plain string equality in this stub, unlike Unity's CompareTag, which logs an
            // error for a tag that is not defined.
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores SetActive here, unlike Unity, which throws
            // MissingReferenceException.
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            UpdateActiveInHierarchy();
        }

        // Recomputes activeInHierarchy after SetActive or a parent change: first the flags of the
        // whole hierarchy, then Awake/OnEnable or OnDisable to the components (parent first), so
        // that a parent's Awake already finds its children active, as in Unity.
        internal void UpdateActiveInHierarchy()
        {
            List<GameObject> changed = new List<GameObject>();
            SetActiveFlags(changed);
            foreach (GameObject go in changed)
            {
                bool now = go.m_ActiveInHierarchy;
                if (go.m_IsAsset)
                {
                    continue;
                }
                Component[] snapshot = go.m_Components.ToArray();
                for (int i = 0; i < snapshot.Length; i++)
                {
                    if (go.m_ActiveInHierarchy != now)
                    {
                        break;
                    }
                    if (now)
                    {
                        snapshot[i].EngineActivate();
                    }
                    else
                    {
                        snapshot[i].EngineDeactivate();
                    }
                }
            }
        }

        private void SetActiveFlags(List<GameObject> changed)
        {
            Transform parent = m_Transform.m_Parent;
            bool now = m_ActiveSelf && !m_Destroyed && ((object)parent == null || parent.m_GameObject.m_ActiveInHierarchy);
            if (now == m_ActiveInHierarchy)
            {
                return;
            }
            m_ActiveInHierarchy = now;
            changed.Add(this);
            Transform[] children = m_Transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                if (!children[i].m_GameObject.m_Destroyed)
                {
                    children[i].m_GameObject.SetActiveFlags(changed);
                }
            }
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            // Adding to a destroyed object returns null here without a message, unlike Unity,
            // which throws MissingReferenceException.
            if (m_Destroyed)
            {
                return null;
            }
            if (componentType.IsAbstract)
            {
                Debug.LogError("Cannot add component of type '" + componentType.Name + "' because it is abstract.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                    return m_Transform;
                }
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by each RequireComponent is added in this stub, unlike
                // Unity, which adds every type the attribute names.
                AddRequired(require.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(component);
            return component;
        }

        private void AddRequired(Type type)
        {
            if (type != null && GetComponent(type) == null)
            {
                AddComponent(type);
            }
        }

        // Puts a new component on this object and sends it what Unity would (or defers that while a scene is built).
        internal void AttachComponent(Component component)
        {
            component.m_GameObject = this;
            component.m_IsAsset = m_IsAsset;
            m_Components.Add(component);
            if (m_IsAsset)
            {
                return;
            }
            EngineHost.RegisterComponent(component);
            if (EngineHost.BuildingScene)
            {
                EngineHost.DeferAwake(component);
            }
            else if (m_ActiveInHierarchy)
            {
                component.EngineActivate();
            }
        }

        private void ReplaceTransform(RectTransform replacement)
        {
            Transform old = m_Transform;
            replacement.m_GameObject = this;
            replacement.m_IsAsset = m_IsAsset;
            replacement.m_LocalPosition = old.m_LocalPosition;
            replacement.m_LocalRotation = old.m_LocalRotation;
            replacement.m_LocalScale = old.m_LocalScale;
            replacement.m_Parent = old.m_Parent;
            if ((object)old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = replacement;
            }
            replacement.m_Children.AddRange(old.m_Children);
            foreach (Transform child in replacement.m_Children)
            {
                child.m_Parent = replacement;
            }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Components[m_Components.IndexOf(old)] = replacement;
            m_Transform = replacement;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(typeof(T), result);
            return result.ToArray();
        }

        private void CollectComponents<T>(Type type, List<T> result)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    result.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        private Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !m_ActiveInHierarchy)
            {
                return null;
            }
            Component own = GetComponent(type);
            if (own != null)
            {
                return own;
            }
            List<Transform> children = m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                Component found = children[i].m_GameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !m_ActiveInHierarchy)
            {
                return;
            }
            CollectComponents(type, result);
            List<Transform> children = m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].m_GameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        internal T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        private Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.m_ActiveInHierarchy)
                {
                    continue;
                }
                Component found = t.m_GameObject.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- Messages ----

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = DeliverMessage(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = BroadcastRecursive(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private bool BroadcastRecursive(string methodName, object parameter)
        {
            bool received = DeliverMessage(methodName, parameter);
            Transform[] children = m_Transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                received |= children[i].m_GameObject.BroadcastRecursive(methodName, parameter);
            }
            return received;
        }

        // Calls the method on every MonoBehaviour of this (active) object that has it, in component order.
        private bool DeliverMessage(string methodName, object value)
        {
            if (m_Destroyed || !m_ActiveInHierarchy || m_IsAsset)
            {
                return false;
            }
            bool received = false;
            Component[] snapshot = m_Components.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                MonoBehaviour mb = snapshot[i] as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo method = ScriptInfo.Get(mb.GetType()).FindMessage(methodName, value != null);
                if (method == null)
                {
                    continue;
                }
                received = true;
                ScriptInfo.CallWithArgument(mb, method, value);
            }
            return received;
        }

        // ---- Find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rootOnly = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in AllInScene)
            {
                if (!go.m_ActiveInHierarchy || go.name != last)
                {
                    continue;
                }
                Transform t = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if ((object)t == null || t.m_GameObject.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && rootOnly && (object)t.m_Parent != null)
                {
                    match = false;
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just finds nothing and gives null in this stub, unlike Unity, which
            // throws a UnityException for a tag that is not defined.
            foreach (GameObject go in AllInScene)
            {
                if (go.m_ActiveInHierarchy && go.m_Tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
