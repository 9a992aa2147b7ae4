// Stand-in for UnityEngine.Resources (no engine here): an asset is made once per path by the builder the host registered (EngineHost.RegisterResource / RegisterResourceFallback) and then cached.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (systemTypeInstance == null)
            {
                systemTypeInstance = typeof(Object);
            }
            Object asset = EngineHost.LoadAsset(path, systemTypeInstance);
            return Fit(asset, systemTypeInstance);
        }

        // A prefab asked for by one of its components' types gives that component, as in Unity.
        private static Object Fit(Object asset, Type type)
        {
            if (asset == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.m_IsDone = true;
            operation.m_Progress = 1f;
            return operation;
        }
    }
}
