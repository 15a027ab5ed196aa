using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// Настройки звука: звуковые эффекты включены или нет (хранится в PlayerPrefs, по умолчанию включены);
    /// ForceMute на время глушит категорию эффектов, не меняя настройку.
    /// </summary>
    public static class SoundManager
    {
        const string sfxKey = "sfx";

        public static bool sfx
        {
            get { return PlayerPrefs.GetInt(sfxKey, 1) == 1; }
        }

        /// <summary>
        /// true silences the sound effects; false gives them back their volume by the setting.
        /// </summary>
        public static void ForceMute(bool _mute)
        {
            AudioController.SetCategoryVolume(Hash.sfxCategory, !_mute && sfx ? 1f : 0f);
        }
    }
}
