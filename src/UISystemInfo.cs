/*
 * Window that shows an info text and closes from its close button.
 */
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;


public class UISystemInfo : WindowBase {
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Text infoText;

    protected override void Awake() {
        base.Awake();
        closeButton.onClick.AddListener(() => Close());
    }

    public void Show(string pInfo) {
        // Opens the window first, then writes the text.
        Open();
        infoText.text = pInfo;
    }
}
