/*
 * Serializable inspector data for road looks: each point type gets a sprite with rotate and flip
 * flags, and these are grouped under a named road type with its material.
 */
using UnityEngine;

namespace Mimenia.SDK.Road
{
    [System.Serializable]
    public class RoadPointSettings
    {
        public RoadPointType Type;
        public Sprite sprite;
        public bool rotateRight;
        public bool rotateLeft;
        public bool flipX;
        public bool flipY;
    }

    [System.Serializable]
    public class RoadTypeSettings
    {
        public string name;
        public Material roadMaterial;
        [SerializeField]
        public RoadPointSettings[] pointSettings;
    }
}
