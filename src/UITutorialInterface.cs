using System;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно диалогов обучения: текст в углу экрана и кнопка Далее.
/// </summary>
public class UITutorialInterface : WindowBase
{
    public enum TutorialPosition
    {
        OverHead,
        TopLeft,
        TopRight
    }

    /// <summary>Anchors of the panel for each position; OverHead in the window is at the top middle.</summary>
    private static readonly Vector2[] anchors = { new Vector2(0.5f, 1f), new Vector2(0f, 1f), new Vector2(1f, 1f) };

    public RectTransform Panel;
    public Text Text;
    public Text SpeakerName;
    public Button NextButton;
    [Tooltip("Кнопка на весь экран: закрывает окно при клике в любое место")]
    public Button AnyClickButton;
    [Tooltip("Префаб бабла диалога над сущностью")]
    public BubbleDialog BubblePrefab;

    private Action onNext;

    protected override void Awake()
    {
        base.Awake();
        NextButton.onClick.AddListener(OnNext);
        AnyClickButton.onClick.AddListener(OnNext);
    }

    /// <summary>
    /// Shows the text; Next closes the window and calls _onNext. Without _onNext the button is
    /// shown only with _doNotWait, to close the window.
    /// </summary>
    public static void Show(string _text, Action _onNext, TutorialPosition _position, bool _doNotWait, UnityEngine.Object _speaker, bool _closeOnAnyClick = false)
    {
        var window = GUIManager.Instance.GetWindow<UITutorialInterface>();
        window.Text.text = _text;
        window.SpeakerName.text = _speaker != null ? _speaker.name : string.Empty;
        window.onNext = _onNext;
        window.NextButton.gameObject.SetActive(_onNext != null || _doNotWait);
        window.AnyClickButton.gameObject.SetActive(_closeOnAnyClick);
        window.Panel.anchorMin = window.Panel.anchorMax = window.Panel.pivot = anchors[(int)_position];
        // Opened silently: a tutorial shows its lines one after another.
        window.Open(false);
    }

    /// <summary>
    /// Closes the window; a weak hide leaves a dialog that still waits for its Next.
    /// </summary>
    public static void Hide(bool _weak)
    {
        var window = GUIManager.Instance.GetWindow<UITutorialInterface>();
        if (!_weak || window.onNext == null)
        {
            window.onNext = null;
            window.Close();
        }
    }

    private void OnNext()
    {
        Action next = onNext;
        onNext = null;
        Close();
        next.Execute();
    }
}
