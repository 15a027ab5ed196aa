/*
 * Component whose only member is a static group ID, empty until something assigns it.
 */
using UnityEngine;

namespace Mimenia.SDK
{
    public class RemoteConfig : MonoBehaviour
    {
        public static string groupID = string.Empty;
    }
}
