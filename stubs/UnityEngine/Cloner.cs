// Stand-in for Unity's Instantiate (no engine here): copies an object with its children and components field by field, pointing references inside the clone at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_PlainValueTypes = new Dictionary<Type, bool>();

        // State of one Instantiate: originals to copies (Unity objects and deep-copied plain objects).
        private sealed class Context
        {
            internal readonly Dictionary<object, object> Map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            internal Object Remap(Object original)
            {
                object copy;
                if ((object)original != null && Map.TryGetValue(original, out copy))
                {
                    return (Object)copy;
                }
                return original;
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if ((object)component != null)
            {
                go = component.gameObject;
            }
            if ((object)go != null)
            {
                Context context = new Context();
                GameObject copy = CloneGameObject(go, context, parent, worldPositionStays, setPose, position, rotation);
                return (object)component != null ? (Object)context.Remap(component) : copy;
            }
            return CloneOther(original);
        }

        private static GameObject CloneGameObject(GameObject original, Context context, Transform parent, bool worldPositionStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            Vector3 worldPosition = original.transform.position;
            Quaternion worldRotation = original.transform.rotation;

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            List<GameObject> created = new List<GameObject>();
            GameObject root = CopyHierarchy(original, null, context, pairs, created);
            root.name = original.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, context);
                Behaviour sourceBehaviour = pair.Key as Behaviour;
                if ((object)sourceBehaviour != null)
                {
                    ((Behaviour)pair.Value).m_Enabled = sourceBehaviour.m_Enabled;
                }
            }
            Func<Object, Object> remap = context.Remap;
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                pair.Value.EngineAfterClone(pair.Key, remap);
            }

            // Place the root: world pose of the original, or the given pose, or local values under the new parent.
            Transform t = root.m_Transform;
            if ((object)parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (setPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if ((object)parent == null || worldPositionStays)
            {
                t.position = worldPosition;
                t.rotation = worldRotation;
            }

            // Into the scene (or the assets, while a resource builder runs), then Awake/OnEnable on the active ones.
            foreach (GameObject go in created)
            {
                EngineHost.RegisterNewGameObject(go);
            }
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                EngineHost.RegisterClonedComponent(pair.Value);
            }
            MarkInactive(root);
            root.UpdateActiveInHierarchy();
            return root;
        }

        private static void MarkInactive(GameObject go)
        {
            go.m_ActiveInHierarchy = false;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkInactive(child.m_GameObject);
            }
        }

        // Makes the copies of the objects and components (no fields yet) and records them in the map.
        private static GameObject CopyHierarchy(GameObject original, Transform parent, Context context, List<KeyValuePair<Component, Component>> pairs, List<GameObject> created)
        {
            Transform sourceTransform = original.m_Transform;
            Transform transform = (Transform)Activator.CreateInstance(sourceTransform.GetType(), true);
            GameObject go = new GameObject(original.name, transform);
            go.tag = original.tag;
            go.layer = original.layer;
            go.m_ActiveSelf = original.m_ActiveSelf;
            transform.m_LocalPosition = sourceTransform.m_LocalPosition;
            transform.m_LocalRotation = sourceTransform.m_LocalRotation;
            transform.m_LocalScale = sourceTransform.m_LocalScale;
            if ((object)parent != null)
            {
                transform.m_Parent = parent;
                parent.m_Children.Add(transform);
            }
            context.Map[original] = go;
            context.Map[sourceTransform] = transform;
            pairs.Add(new KeyValuePair<Component, Component>(sourceTransform, transform));
            created.Add(go);

            foreach (Component source in original.m_Components)
            {
                if (source.m_Destroyed || (object)source == (object)sourceTransform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(source.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                context.Map[source] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(source, copy));
            }
            foreach (Transform child in sourceTransform.m_Children)
            {
                if (!child.m_Destroyed)
                {
                    CopyHierarchy(child.m_GameObject, transform, context, pairs, created);
                }
            }
            return go;
        }

        // ScriptableObjects and the other stand-ins' assets (materials and the like).
        private static Object CloneOther(Object original)
        {
            Context context = new Context();
            Type type = original.GetType();
            Object copy;
            if (type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
            {
                copy = (Object)Activator.CreateInstance(type, true);
            }
            else
            {
                copy = (Object)RuntimeHelpers.GetUninitializedObject(type);
                copy.EngineNewInstanceID();
            }
            context.Map[original] = copy;
            CopyFields(original, copy, context);
            copy.name = original.name + "(Clone)";
            ScriptableObject so = copy as ScriptableObject;
            if ((object)so != null)
            {
                ScriptableObject.Register(so);
            }
            else
            {
                copy.m_IsAsset = EngineHost.BuildingResource;
            }
            return copy;
        }

        // ---- Field copying ----

        private static bool IsEngineCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject) || t == typeof(object);
        }

        // Every instance field of the class chain except the engine core's own, delegates and [NonSerialized] ones.
        private static FieldInfo[] FieldsOf(Type type, bool skipEngineCore)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (skipEngineCore && IsEngineCore(t))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    // Unlike Unity, whose Instantiate carries over only serialized fields (public
                    // or marked [SerializeField]), this copies every instance field, private ones
                    // included, except [NonSerialized] and delegate fields.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            s_Fields[type] = fields;
            return fields;
        }

        private static void CopyFields(object source, object target, Context context)
        {
            bool unityObject = source is Object;
            foreach (FieldInfo f in FieldsOf(source.GetType(), unityObject))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), context));
            }
        }

        private static object CopyValue(object value, Context context)
        {
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if ((object)unityObject != null)
            {
                return context.Remap(unityObject);
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || value is Type)
            {
                return value;
            }
            if (type.IsValueType)
            {
                if (IsPlainValueType(type) || !type.IsDefined(typeof(SerializableAttribute), false))
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed, context);
                return boxed;
            }
            object existing;
            // A plain object reached twice maps to one shared copy here, so shared references and
            // cycles survive the clone; Unity's default serialization instead writes such an
            // object out separately at each place it is referenced.
            if (context.Map.TryGetValue(value, out existing))
            {
                return existing;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    return array.Clone();
                }
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                context.Map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), context), i);
                }
                return copy;
            }
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                if (definition == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(type);
                    context.Map[value] = list;
                    foreach (object item in (IList)value)
                    {
                        list.Add(CopyValue(item, context));
                    }
                    return list;
                }
                if (definition == typeof(Dictionary<,>))
                {
                    // Dictionaries are deep-copied here with their comparer, whereas Unity does
                    // not serialize Dictionary fields, so Instantiate there leaves such a field as
                    // the new object's constructor made it.
                    object comparer = type.GetProperty("Comparer").GetValue(value);
                    IDictionary dictionary = (IDictionary)Activator.CreateInstance(type, comparer);
                    context.Map[value] = dictionary;
                    foreach (DictionaryEntry entry in (IDictionary)value)
                    {
                        dictionary[CopyValue(entry.Key, context)] = CopyValue(entry.Value, context);
                    }
                    return dictionary;
                }
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                context.Map[value] = copy;
                CopyFields(value, copy, context);
                return copy;
            }
            // A class without [Serializable] keeps the same instance in the clone; Unity does not
            // serialize such a field, so its clone gets the value its own initializer gives.
            return value;
        }

        // A struct with no reference-type fields (Vector3, Color and the like) is copied by assignment.
        private static bool IsPlainValueType(Type type)
        {
            bool plain;
            if (s_PlainValueTypes.TryGetValue(type, out plain))
            {
                return plain;
            }
            plain = true;
            s_PlainValueTypes[type] = true;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && IsPlainValueType(ft))))
                {
                    plain = false;
                    break;
                }
            }
            s_PlainValueTypes[type] = plain;
            return plain;
        }
    }
}
