/*
 * Edit panel showing the price of pending road changes, with confirm and cancel buttons whose
 * actions the caller supplies through Init.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.GUI;

public class UIRoadEditInterface : WindowBase
{
    public static UIRoadEditInterface Instance;
    public Button CancelButton;
    public Button ConfirmButton;
    public Text PaymentText;

    protected override void Awake()
    {
        Instance = this;

        base.Awake();
    }

    /// <summary>
    /// Earlier listeners are removed first, so each call leaves only the given actions on the
    /// buttons.
    /// </summary>
    public void Init(UnityEngine.Events.UnityAction onConfirm, UnityEngine.Events.UnityAction onCancel)
    {
        ConfirmButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(onConfirm);

        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(onCancel);
    }

    public override void OnOpen()
    {
        Instance.gameObject.SetActive(true);
    }

    public void UpdateText(int payment)
    {
        PaymentText.text = payment.ToString();
    }
}
