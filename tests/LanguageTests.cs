/*
 * Switches the game language to Russian through a language toggle and back to English. It checks
 * that every localized text is rewritten and that the font swapper changes the title's font and
 * size in both directions. A Text, a world-space TextMesh and a plain StringLocale are set up
 * first, so a single language change is seen by all three at once.
 */
using Example;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void SwitchingToRussianAndBack_RewritesTheTextsAndSwapsTheFonts()
        {
            Game.NewStart();
            GameObject panel = GameScene.Ui<RectTransform>(GUIManager.Canvas.gameObject, "Panel").gameObject;
            // Swaps[0] is the font pair used for Russian. The title starts on its Source font at
            // size 20, which Russian turns into the Target font at size 18.
            LanguageFontSwapperSettings.SwapTarget swap = LanguageFontSwapperSettings.GetInfo(LanguageCode.Russian).Swaps[0];
            Text title = GameScene.Ui<Text>(panel, "Title");
            title.font = swap.Source;
            title.fontSize = 20;
            title.gameObject.AddComponent<UILocale>().Localize("new_level", "3");
            // The target list holds a null entry next to the title, and the switch still has to go
            // through.
            GameData.Set(panel.AddComponent<LanguageFontSwapper>(), "possibleTargets", new[] { title, null });
            TextMesh sign = new GameObject("Sign").AddComponent<TextMesh>();
            sign.gameObject.AddComponent<TextMeshLocale>().Localize("stday", 2);
            StringLocale helpers = "Clickers";
            Assert.Equal("You have reached level 3!", title.text);

            // The toggle reports its language; its listener switches to it.
            GameObject toggle = new GameObject("Russian", typeof(RectTransform));
            // The toggle stays inactive while its members are filled in, so in Unity its Awake and
            // OnEnable see them at SetActive(true).
            toggle.SetActive(false);
            toggle.AddComponent<Button>();
            LanguageToggleButton russian = toggle.AddComponent<LanguageToggleButton>();
            russian.myLanguage = LanguageCode.Russian;
            foreach (string image in new[] { "okImage", "frameImage", "flagImage", "shadow" }) GameData.Set(russian, image, GameScene.Ui<Image>(toggle, image));
            foreach (string text in new[] { "activeText", "passiveText" }) GameData.Set(russian, text, GameScene.Ui<Text>(toggle, text));
            toggle.SetActive(true);
            // OnPress receives the toggle's own language code; setting it as the current language
            // drives the rewrite checked below.
            russian.OnPress = _code => Language.CurrentLanguage = _code;
            Assert.Equal("Русский", toggle.transform.Find("activeText").GetComponent<Text>().text);
            toggle.GetComponent<Button>().onClick.Invoke();

            Assert.Equal(LanguageCode.Russian, Language.CurrentLanguage);
            Assert.Equal("Вы достигли уровня 3!", title.text);
            Assert.Equal("День 2", sign.text);
            Assert.Equal("помощники", (string)helpers);
            Assert.Same(swap.Target, title.font);
            Assert.Equal(18, title.fontSize);

            Language.CurrentLanguage = LanguageCode.English;
            Assert.Equal("You have reached level 3!", title.text);
            Assert.Equal("Day 2", sign.text);
            Assert.Equal("helpers", (string)helpers);
            Assert.Same(swap.Source, title.font);
            Assert.Equal(20, title.fontSize);
        }
    }
}
