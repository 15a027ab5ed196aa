/*
 * Tests of the language toggles in the settings window and of the chosen language surviving a
 * restart. Language.CurrentLanguage is static, so each test sets it back to English in a finally
 * block for the tests that follow. Toggles are found by their myLanguage value and pressed through
 * their Button, the same way a player's tap would.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void PressingTheRussianToggle_SwitchesTheTexts_AndMarksItAlone()
        {
            Game.NewStart();
            Language.CurrentLanguage = LanguageCode.English;
            try
            {
                var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
                // Inactive children are included, so every toggle is found whatever its current
                // state.
                var toggles = settings.GetComponentsInChildren<LanguageToggleButton>(true);
                // The okImage inside a toggle is its check mark, and its enabled flag shows which
                // language is selected.
                Image Check(LanguageCode _code) => toggles.First(_t => _t.myLanguage == _code).GetComponentsInChildren<Image>(true).First(_i => _i.name == "okImage");
                Assert.Equal(2, toggles.Length);
                Assert.True(Check(LanguageCode.English).enabled);

                toggles.First(_t => _t.myLanguage == LanguageCode.Russian).GetComponent<Button>().onClick.Invoke();
                Assert.Equal(LanguageCode.Russian, Language.CurrentLanguage);
                // The pressed toggle is checked and English is unchecked, so only one language is
                // marked at a time.
                Assert.True(Check(LanguageCode.Russian).enabled);
                Assert.False(Check(LanguageCode.English).enabled);
                settings.Close();

                // A window opened after the switch shows its text in the new language.
                Player.Current.LevelUp();
                var levelUp = GUIManager.Instance.GetWindow<UILevelUpInterface>();
                Assert.Equal("Вы достигли уровня 2!", levelUp.GetComponentsInChildren<Text>(true).First(_t => _t.name == "Message").text);
            }
            finally
            {
                Language.CurrentLanguage = LanguageCode.English;
            }
        }

        [Fact]
        public void RussianPickedInTheSettings_IsStillTheLanguageAfterARestart()
        {
            Game.NewStart();
            try
            {
                var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
                settings.GetComponentsInChildren<LanguageToggleButton>(true).First(_t => _t.myLanguage == LanguageCode.Russian).GetComponent<Button>().onClick.Invoke();
                // The choice is saved with the player, so the restart reads it back from the save.
                Player.Current.Save(true, false);

                // The next start begins in the system's language.
                Language.CurrentLanguage = LanguageCode.English;
                Game.Restart();
                Assert.Equal(LanguageCode.Russian, Language.CurrentLanguage);
            }
            finally
            {
                Language.CurrentLanguage = LanguageCode.English;
            }
        }
    }
}
