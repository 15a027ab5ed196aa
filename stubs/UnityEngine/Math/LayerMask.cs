// Stand-in for UnityEngine's math types: LayerMask, a bit mask of layers over a fixed table of layer names (pure math, real).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Serialised under the engine's own field name; value below is the public face.
        public int m_Bits;

        /// <summary>The mask bits: bit n set means layer n is in the mask.</summary>
        public int value
        {
            get { return m_Bits; }
            set { m_Bits = value; }
        }

        // The project's layer settings: the engine's built-in layers and the game's own.
        private static readonly string[] layerNames = BuildLayerNames();

        private static string[] BuildLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Clickable";
            names[9] = "Clicker";
            names[10] = "Area";
            return names;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Bits;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Bits = intVal;
            return mask;
        }

        /// <summary>The layer's index, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == null)
            {
                return -1;
            }
            for (int i = 0; i < layerNames.Length; i++)
            {
                if (layerNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
