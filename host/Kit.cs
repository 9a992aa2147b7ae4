using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What the Unity editor does when a scene or prefab file is read: objects with names, tags,
    /// layers, components and the inspector fields wired. Nothing here does the game's work.
    /// </summary>
    public static class Kit
    {
        public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
                go.layer = parent.layer;
            }
            if (tag != null)
            {
                go.tag = tag;
            }
            if (!active)
            {
                go.SetActive(false);
            }
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, Vector3 localPosition, string tag = null)
        {
            GameObject go = Obj(name, parent, tag);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>A child with a UILabel.</summary>
        public static UILabel Label(string name, GameObject parent, string text = "")
        {
            UILabel label = Obj(name, parent).AddComponent<UILabel>();
            label.text = text;
            return label;
        }

        /// <summary>A child with a UISprite.</summary>
        public static UISprite Sprite(string name, GameObject parent, string spriteName = null)
        {
            UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
            sprite.spriteName = spriteName ?? name;
            return sprite;
        }

        /// <summary>An NGUI button: a sprite with a box collider that a tap reaches.</summary>
        public static GameObject Button(string name, GameObject parent, string labelText = null)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<UISprite>().spriteName = name;
            go.AddComponent<BoxCollider>();
            go.AddComponent<UIButton>();
            if (labelText != null)
            {
                Label("Label", go, labelText);
            }
            return go;
        }

        /// <summary>A slider with its thumb, as NGUI's prefab has it.</summary>
        public static UISlider Slider(string name, GameObject parent)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<UISprite>().spriteName = name;
            go.AddComponent<BoxCollider>();
            return go.AddComponent<UISlider>();
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>Full path of an object, as GameObject.Find takes it.</summary>
        public static string PathOf(Transform t)
        {
            string path = t.name;
            while (t.parent != null)
            {
                t = t.parent;
                path = t.name + "/" + path;
            }
            return path;
        }

        /// <summary>The main camera with its listener and the day and night music sources.</summary>
        public static GameObject MainCamera(GameObject parent = null)
        {
            GameObject cam = Obj("Main Camera", parent, "MainCamera");
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            cam.AddComponent<AudioSource>();
            cam.AddComponent<AudioSource>();
            return cam;
        }
    

        /// <summary>An inspector field that the script keeps private ([SerializeField]).</summary>
        public static void Set(object component, string field, object value)
        {
            System.Reflection.FieldInfo info = component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            info.SetValue(component, value);
        }

        /// <summary>A prefab that a scene references in the inspector: an asset, not in the scene.</summary>
        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            string path = "HostPrefabs/" + name;
            EngineHost.RegisterResource(path, () => build());
            return Resources.Load<GameObject>(path);
        }
    }
}
