using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Бабл с репликой обучения над говорящим: текст и кнопка Далее. Each tutorial shows at most one.
/// </summary>
public class BubbleDialog : Bubble
{
    private static readonly Dictionary<ITutorialStageController, BubbleDialog> shown = new Dictionary<ITutorialStageController, BubbleDialog>();

    public Text Text;
    public Button NextButton;
    [Tooltip("Кнопка на весь бабл: закрывает его при клике в любое место")]
    public Button AnyClickButton;

    private ITutorialStageController root;
    private Action onNext;

    /// <summary>
    /// The speaking entity: the speaker object's entity, or else the target.
    /// </summary>
    public static EntityBase GetTarget(EntityBase _target, GameObject _speaker)
    {
        EntityBase entity = _speaker != null ? _speaker.GetComponentInParent<EntityBase>() : null;
        return entity != null ? entity : _target;
    }

    public static BubbleDialog Show(EntityBase _speaker, ITutorialStageController _root, string _text, bool _closeOnAnyClick, bool _showNext, Action _onNext)
    {
        return Show(_speaker.ViewObjectTransform, _root, _text, _closeOnAnyClick, _showNext, _onNext);
    }

    /// <summary>
    /// Shows the text over the node in place of the tutorial's earlier bubble; Next (or any click
    /// with _closeOnAnyClick) hides it and calls _onNext.
    /// </summary>
    public static BubbleDialog Show(Transform _node, ITutorialStageController _root, string _text, bool _closeOnAnyClick, bool _showNext, Action _onNext)
    {
        Hide(_root);
        var bubble = (BubbleDialog)Bubbles.BPrefab(GUIManager.Instance.GetWindow<UITutorialInterface>().BubblePrefab.gameObject);
        Bubbles.ShowCustom(_node, "Dialog", bubble);
        bubble.root = _root;
        bubble.onNext = _onNext;
        bubble.Text.text = _text;
        bubble.NextButton.gameObject.SetActive(_showNext);
        bubble.AnyClickButton.gameObject.SetActive(_closeOnAnyClick);
        bubble.NextButton.onClick.AddListener(bubble.OnNext);
        bubble.AnyClickButton.onClick.AddListener(bubble.OnNext);
        shown[_root] = bubble;
        return bubble;
    }

    /// <summary>
    /// Hides the bubble of the tutorial; null hides those of every tutorial.
    /// </summary>
    public static void Hide(ITutorialStageController _root)
    {
        foreach (var pair in new List<KeyValuePair<ITutorialStageController, BubbleDialog>>(shown))
        {
            if (_root == null || pair.Key == _root) pair.Value.Close();
        }
    }

    private void Close()
    {
        if (shown.GetOrDefault(root) == this) shown.Remove(root);
        if (this != null) Bubbles.Hide(Owner);
    }

    private void OnNext()
    {
        Close();
        onNext.Execute();
    }
}
