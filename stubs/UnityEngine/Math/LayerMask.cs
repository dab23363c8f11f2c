// Stand-in for Unity's maths types (LayerMask).
// Part of the UnityEngine stand-in assembly written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_LayerNames = CreateBuiltinNames();

        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        private static string[] CreateBuiltinNames()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++) names[i] = "";
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        // For the host: names a layer (0..31) as the project's tag manager would.
        public static void SetLayerName(int layer, string layerName)
        {
            if (layer < 0 || layer >= s_LayerNames.Length) throw new ArgumentOutOfRangeException(nameof(layer));
            s_LayerNames[layer] = layerName ?? "";
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_LayerNames.Length ? s_LayerNames[layer] : "";
        }

        // -1 when no layer has that name.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_LayerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
