using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// Игровая статистика: события с параметром.
    /// </summary>
    public static class Statistics
    {
        public static void SetEvent(string _event, string _value)
        {
            Debug.Log("Statistics: " + _event + " " + _value);
        }
    }
}
