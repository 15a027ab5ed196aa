/*
 * Scene component that holds the road presets and finds one by name for other code through the
 * static instance set in Awake.
 */
using UnityEngine;

namespace Mimenia.SDK.Road
{
    [ExecuteInEditMode]
    public class RoadTypeData : MonoBehaviour
    {
        [SerializeField]
        RoadTypeSettings[] RoadTypes;

        public static RoadTypeData instance;

        /// <summary>
        /// Linear search by exact name. An unknown name falls back to the first preset, so
        /// RoadTypes needs at least one entry or the indexing throws.
        /// </summary>
        public RoadTypeSettings GetSettings(string presetName)
        {
            foreach (var settingPack in RoadTypes)
            {
                if (settingPack.name.Equals(presetName))
                    return settingPack;
            }
            return RoadTypes[0];
        }

        private void Awake()
        {
            instance = this;
        }
    }
}
