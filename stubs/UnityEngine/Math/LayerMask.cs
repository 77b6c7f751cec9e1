// Part of the Unity engine stand-in: LayerMask, with a fixed table of layer names.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        // Unity's builtin layers, then the game's own layers named in its scripts.
        private static readonly string[] s_LayerNames = CreateLayerNames();

        private static string[] CreateLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Actor";
            names[9] = "Effect";
            names[10] = "Invisible";
            names[11] = "MainRole";
            names[12] = "NotWalkable";
            names[13] = "UnitViewer";
            names[14] = "Walkable";
            names[15] = "Glass";
            names[16] = "Volume_Shaft";
            return names;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>
        /// Names come only from the fixed s_LayerNames table, so a layer added or renamed in a
        /// project's settings is not found and gives -1. Unity reads the project's layer settings
        /// instead.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (s_LayerNames[i] == layerName) return i;
            return -1;
        }
    }
}
