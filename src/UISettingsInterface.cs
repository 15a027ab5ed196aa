using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно настроек: здесь игрок входит в Facebook; кнопка входа видна, пока он не вошёл.
/// </summary>
public class UISettingsInterface : WindowBase
{
    [SerializeField]
    private Button fbButton;

    protected override void Awake()
    {
        base.Awake();
        fbButton.onClick.AddListener(() => SocialManager.FacebookLogin(OnOpen));
    }

    public override void OnOpen()
    {
        fbButton.gameObject.SetActive(!SocialManager.facebookLoggedIn && Player.FBAvailible);
    }
}
