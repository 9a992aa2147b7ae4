// Stand-in for UnityEngine's Material and Shader (no engine here): a material holds its shader and the property values set on it (colours and floats by property name), so that a run can print them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // The shader of that name (one object per name, as Unity returns the loaded shader).
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private Shader m_Shader;
        private int m_RenderQueue = -1;
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
        }

        // A copy of the material: same shader, queue and property values.
        internal Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            name = source.name;
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

        // The queue the material draws in; the shader's (Geometry, 2000) until it is set.
        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
            set { m_RenderQueue = value; }
        }

        // True when the material holds a value for the property (the stand-in has no shader source to read
        // the property list from: the prefab's materials are made with the properties their shaders have).
        public bool HasProperty(string propertyName)
        {
            return m_Colors.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            return m_Colors.TryGetValue(propertyName, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return m_Floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }
    }
}
