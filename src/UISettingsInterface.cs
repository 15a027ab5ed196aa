using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно настроек: здесь игрок входит в Facebook (кнопка входа видна, пока он не вошёл) и выбирает язык.
/// </summary>
public class UISettingsInterface : WindowBase
{
    [SerializeField]
    private Button fbButton;

    [SerializeField]
    private LanguageToggleButton[] languageToggles = new LanguageToggleButton[0];

    protected override void Awake()
    {
        base.Awake();
        // The language picked in an earlier game, kept with the device's global values.
        Language.CurrentLanguage = PlayerData.GetGlobal<LanguageCode?>("language") ?? Language.CurrentLanguage;
        fbButton.onClick.AddListener(() => SocialManager.FacebookLogin(OnOpen));
        foreach (LanguageToggleButton toggle in languageToggles)
        {
            toggle.OnPress = _language => { PlayerData.SetGlobal("language", (int)_language); SelectLanguage(_language); };
        }
    }

    /// <summary>
    /// Switches the texts to the pressed language and marks its toggle alone.
    /// </summary>
    private void SelectLanguage(LanguageCode _language)
    {
        Language.CurrentLanguage = _language;
        foreach (LanguageToggleButton toggle in languageToggles)
        {
            toggle.SetActive(toggle.myLanguage == _language);
        }
    }

    public override void OnOpen()
    {
        fbButton.gameObject.SetActive(!SocialManager.facebookLoggedIn && Player.FBAvailible);
        SelectLanguage(Language.CurrentLanguage);
    }
}
