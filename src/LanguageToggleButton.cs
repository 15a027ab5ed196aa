/*
 * Language choice button: it labels itself from its LanguageCode, reports clicks through OnPress,
 * and leaves the selected or unselected look to whoever calls SetActive.
 */
using System;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;

public class LanguageToggleButton : MonoBehaviour
{
    public LanguageCode myLanguage;
    [SerializeField] private Image okImage;
    [SerializeField] private Image frameImage;
    [SerializeField] private Text activeText;
    [SerializeField] private Text passiveText;
    [SerializeField] private Image flagImage;

    [SerializeField] private Image shadow;

    private Vector2 defaultSize;
    private Vector2 selectedSize;

    public Action<LanguageCode> OnPress;

    private void Awake()
    {
        // Both texts get the same label; SetActive shows only one of them.
        activeText.text = ToStandartRegister(Extensions.GetLanguageLabel(myLanguage));
        passiveText.text = ToStandartRegister(Extensions.GetLanguageLabel(myLanguage));

        defaultSize = flagImage.rectTransform.sizeDelta;
        // The selected flag is 20% larger, e.g. 100×60 becomes 120×72; SetActive swaps between the
        // two stored sizes.
        selectedSize = defaultSize * 1.2f;

        // With no OnPress handler a click does nothing; handlers receive this button's language.
        GetComponent<Button>().onClick.AddListener(() => OnPress?.Invoke(myLanguage));
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            okImage.enabled = true;
            frameImage.enabled = false;
            passiveText.enabled = false;
            activeText.enabled = true;
            flagImage.rectTransform.sizeDelta = selectedSize;
            shadow.enabled = true;
        }
        else
        {
            okImage.enabled = false;
            frameImage.enabled = true;
            activeText.enabled = false;
            passiveText.enabled = true;
            flagImage.rectTransform.sizeDelta = defaultSize;
            shadow.enabled = false;
        }
    }

    /// <summary>
    /// Capitalises the first letter and lowercases the rest, e.g. "ENGLISH" becomes "English";
    /// strings shorter than two characters come back unchanged.
    /// </summary>
    string ToStandartRegister(string source)
    {
        if (source.Length < 2)
            return source;
        else
            return source.Substring(0, 1).ToUpper() + source.Substring(1, source.Length - 1).ToLower();
    }
}
