/*
 * Sets up a button's label, click handler and completed-state mode on each Init call. When a
 * completed button should also be blocked, it greys out its child images, stops them taking
 * raycasts and disables any EnhancedButton.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Button with pre-set text
/// </summary>
public class UISuperFriendlyButton : MonoBehaviour
{
    [SerializeField]
    private Text buttonText;

    [SerializeField]
    private Button button;

    [SerializeField]
    private ModeSwitcher mode;

    private Image[] buttonImages;

    public void Init(Action onClick, string text, int rewardCount, bool complete, bool _blockAfterComplete)
    {
        // Child images, inactive ones included, are gathered once and reused on later calls.
        if (buttonImages == null || buttonImages.Length == 0)
        {
            buttonImages = button.GetComponentsInChildren<Image>(true);
        }
        
        buttonText.text = text;
        
        // Clearing first keeps repeated Init calls from stacking click handlers.
        button.onClick.RemoveAllListeners();
        
        mode.Mode = complete ? 1 : 0;

        if (onClick != null)
        {
            button.onClick.AddListener(() => { onClick.Execute(); });
        }

        // Blocking applies only when both flags are true.
        if (_blockAfterComplete && complete)
        {
            foreach (var item in buttonImages)
            {
                item.raycastTarget = false;
                item.material = Materials.Get(MaterialType.Grayscale);
            }

            var enhancedButton = button.GetComponent<EnhancedButton>();

            if (enhancedButton != null)
            {
                enhancedButton.enabled = false;
            }
        }
    }
}
