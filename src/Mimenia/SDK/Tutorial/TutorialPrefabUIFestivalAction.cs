using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    /// Empty component; the prefab only needs it as a marker, and it runs no logic.
    /// </summary>
    public class TutorialPrefabUIFestivalAction : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
    }
}
