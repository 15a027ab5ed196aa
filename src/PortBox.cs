using System;
using Mimenia.SDK;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using UnityEngine;

/// <summary>
/// Ящик у причала: показывает заказ порта (TargetRequest); тап сдает предметы заказа, полный ящик
/// сообщает OnComplete.
/// </summary>
public class PortBox : MonoBehaviour, IClickable
{
    public event Action<EntityPort.Request> OnComplete;

    public Animator MyAnimator;

    public EntityPort Owner { get; set; }
    public EntityPort.Request TargetRequest { get; private set; }

    /// <summary>
    /// Shows the request (a completed one as loaded); no request hides the box.
    /// </summary>
    public void Init(EntityPort.Request _request)
    {
        TargetRequest = _request;
        gameObject.SetActive(_request != null);
        if (_request != null) MyAnimator.Play(_request.BaseQuest.IsComplete ? "Full" : "Empty");
    }

    /// <summary>
    /// The box comes in (after the ship's return).
    /// </summary>
    public void Load()
    {
        gameObject.SetActive(TargetRequest != null);
        MyAnimator.Play("Appear");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnTap()
    {
        if (TargetRequest == null || TargetRequest.BaseQuest.IsComplete) return;
        if (!Owner.Player.Items.RemoveItems(TargetRequest.BaseQuest.Tasks.ToItems(), gameObject, StatisticTag.NONE)) return;
        MyAnimator.Play("Full");
        OnComplete.Execute(TargetRequest);
    }
}
