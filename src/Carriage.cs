using Mimenia.SDK.Quests;
using UnityEngine;

/// <summary>
/// Вагон поезда (Train): везет заказ станции с номером Index; тап грузит в него предметы заказа.
/// </summary>
public class Carriage : MonoBehaviour, IClickable
{
    public Animator[] Animators = new Animator[0];
    /// <summary>The present that shows the reward.</summary>
    public Animator PresentAnimator;

    public Train Owner { get; set; }
    public int Index { get; set; }

    public QuestInfo MyTask
    {
        get { return Owner.Owner.Requests.Get(Index); }
    }

    public void Load()
    {
        PresentAnimator.Play("Load");
    }

    public void TakeReward()
    {
        PresentAnimator.Play("Take");
    }

    public void Moving()
    {
        foreach (Animator animator in Animators) animator.SetBool("IsMoving", true);
    }

    public void Idle()
    {
        foreach (Animator animator in Animators) animator.SetBool("IsMoving", false);
    }

    public void OnTap()
    {
        if (MyTask != null) Owner.Owner.CompleteRequest(MyTask);
    }
}
