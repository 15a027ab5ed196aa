/*
 * Shows one circus task in a box: Init binds the quest and shows its first item's icon and done
 * mark, Deinit unbinds and hides it, and a tap asks the parent EntityCircus to hand the bound
 * quest in.
 */
using Mimenia.SDK.Quests;
using UnityEngine;

/// <summary>
/// Коробка цирка: показывает один заказ цирка (предмет, отметку о сдаче); тап сдает заказ.
/// </summary>
public class EntityCircusBox : MonoBehaviour, IClickable
{
    [SerializeField]
    private SpriteRenderer icon;

    [SerializeField]
    private GameObject done;

    public QuestInfo Quest { get; private set; }

    public void Init(QuestInfo _quest)
    {
        Quest = _quest;
        gameObject.SetActive(true);
        icon.sprite = _quest.Tasks.Count > 0 ? _quest.Tasks[0].Icon : null;
        done.SetActive(_quest.IsComplete);
    }

    public void Deinit()
    {
        Quest = null;
        gameObject.SetActive(false);
    }

    public void SetVisible(bool _isVisible)
    {
        // A box without a quest stays hidden even when asked to show.
        gameObject.SetActive(_isVisible && Quest != null);
    }

    public void OnTap()
    {
        if (Quest != null) GetComponentInParent<EntityCircus>().CompleteTask(Quest);
    }
} // class EntityCircusBox
