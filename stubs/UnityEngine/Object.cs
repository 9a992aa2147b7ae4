// Stand-in for UnityEngine.Object (no engine here): names, instance ids, destroyed-equals-null, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Equality, the bool conversion and the null checks in Destroy, DontDestroyOnLoad and the
    /// finders treat an object whose m_Destroyed flag is set as null, and each new object takes the
    /// next number from one shared counter as its instance ID and hash code.
    /// </summary>
    public class Object
    {
        private static int s_NextInstanceID;

        private int m_InstanceID;
        private string m_Name = "";

        // Set once the object is really gone (at the end of the frame for Destroy).
        internal bool m_Destroyed;

        // OnDisable/OnDestroy are being sent; a second Destroy of the same object is ignored.
        internal bool m_Destroying;

        // Made by a resource builder: not part of any scene, gets no messages.
        internal bool m_IsAsset;

        internal Object()
        {
            m_InstanceID = ++s_NextInstanceID;
        }

        // For copies made without running a constructor.
        internal void EngineNewInstanceID()
        {
            m_InstanceID = ++s_NextInstanceID;
            m_Name = "";
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value ?? "";
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        private static bool IsNullOrDestroyed(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = IsNullOrDestroyed(lhs);
            bool rhsNull = IsNullOrDestroyed(rhs);
            if (lhsNull || rhsNull)
            {
                return lhsNull && rhsNull;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNullOrDestroyed(exists);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Private here, so scripts reach this overload only through the internal generic form; in
        /// Unity both Instantiate(original, position, rotation) forms are public.
        /// </summary>
        private static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, null, true, true, position, rotation);
        }

        /// <summary>
        /// Private here, unlike Unity's public non-generic Instantiate(original, parent); the
        /// generic form is public.
        /// </summary>
        private static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Private here, so scripts cannot pass a delay; Unity's Destroy(obj, t) is public.
        /// </summary>
        private static void Destroy(Object obj, float t)
        {
            if (IsNullOrDestroyed(obj))
            {
                return;
            }
            if (obj.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNullOrDestroyed(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if ((object)go == null)
            {
                Component component = target as Component;
                if ((object)component == null)
                {
                    return;
                }
                go = component.gameObject;
            }
            if (go.m_IsAsset)
            {
                return;
            }
            if ((object)go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----

        private static Object FindObjectOfType(Type type)
        {
            foreach (Object found in EnumerateLiveObjects(type))
            {
                return found;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in EnumerateLiveObjects(typeof(T)))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }

        // Live scene objects of a type on active GameObjects (Unity returns no assets and nothing inactive).
        private static IEnumerable<Object> EnumerateLiveObjects(Type type)
        {
            if (type == null)
            {
                yield break;
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                foreach (MonoBehaviour mb in EngineHost.EnumerateBehaviours())
                {
                    if (mb.m_GameObject.m_ActiveInHierarchy && type.IsInstanceOfType(mb))
                    {
                        yield return mb;
                    }
                }
                yield break;
            }
            bool wantGameObject = type.IsAssignableFrom(typeof(GameObject));
            bool wantComponent = typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object) || type == typeof(object);
            if (wantGameObject || wantComponent)
            {
                foreach (GameObject go in GameObject.AllInScene)
                {
                    if (!go.m_ActiveInHierarchy)
                    {
                        continue;
                    }
                    if (wantGameObject)
                    {
                        yield return go;
                    }
                    if (wantComponent)
                    {
                        List<Component> components = go.m_Components;
                        for (int i = 0; i < components.Count; i++)
                        {
                            Component c = components[i];
                            if (!c.m_Destroyed && type.IsInstanceOfType(c))
                            {
                                yield return c;
                            }
                        }
                    }
                }
            }
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                foreach (ScriptableObject so in ScriptableObject.LiveInstances)
                {
                    if (type.IsInstanceOfType(so))
                    {
                        yield return so;
                    }
                }
            }
        }
    }
}
