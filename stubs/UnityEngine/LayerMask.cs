// Stand-in for UnityEngine.LayerMask (no engine here): layer names come from a table (Unity's built-in layers; the host adds the project's with EngineHost.SetLayerName).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal static readonly string[] s_Names = NewTable();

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
    }
}
