// Stand-in for UnityEngine.LayerMask (no engine here): layer names come from a table (Unity's built-in layers; the host adds the project's with EngineHost.SetLayerName).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly string[] s_Names = NewTable();

        private int m_Mask;

        internal static string[] NewTable()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31)
            {
                return "";
            }
            return s_Names[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (s_Names[i] != null && s_Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException("layerNames");
            }
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
