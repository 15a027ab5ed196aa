/*
 * Yes/no confirmation window reused for any question: Init rebinds both buttons, and opening or
 * closing toggles the object set as Instance.
 */
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine.Events;

public class UIConfirmAction : WindowBase
{
    public static UIConfirmAction Instance;

    public Button CancelButton;
    public Button ConfirmButton;
    public Text Question;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    public void Init(UnityAction onConfirm, UnityAction onCancel = null, string questionTag = "")
    {
        // The tag goes through Language.Get, so callers pass a key, not display text.
        Question.text = Language.Get(questionTag);

        // Clearing first keeps callbacks from earlier Init calls off the button; Close is
        // registered before onConfirm, so the window closes ahead of the confirm action.
        ConfirmButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(() =>
        {
            Close();
        });
        ConfirmButton.onClick.AddListener(onConfirm);

        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(() =>
        {
            Close();
        });
        // Added only when given; onCancel defaults to null.
        if (onCancel != null)
            CancelButton.onClick.AddListener(onCancel);
    }

    public override void OnOpen()
    {
        Instance.gameObject.SetActive(true);
    }

    public override void OnClose()
    {
        Instance.gameObject.SetActive(false);
    }
}
