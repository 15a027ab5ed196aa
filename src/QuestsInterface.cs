/*
 * A quest window that shows the quest's title and description and one QuestLine for each objective
 * of the quest's active stage. Show gets the window from GUIManager and calls Open, which fills
 * the fields and then opens the window.
 */
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно квеста: название, описание и цели текущего этапа (строки QuestLine).
/// </summary>
public class QuestsInterface : WindowBase, IQuestWindow
{
    [SerializeField]
    private Text title;

    [SerializeField]
    private Text description;

    [SerializeField]
    private GUIList objectives;

    [SerializeField]
    private Button closeButton;

    public QuestActionsOrder Order { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Opens the window of the quest; _skip lets the player close it.
    /// </summary>
    public static void Show(QuestActionsOrder _order, bool _skip)
    {
        GUIManager.Instance.GetWindow<QuestsInterface>().Open(_order, _skip);
    }

    public void Open(QuestActionsOrder _order, bool _skip = true)
    {
        Order = _order;
        title.text = _order.OwnerQuest.Title;
        description.text = _order.OwnerQuest.Description;
        // The close button is visible only when _skip is true; otherwise the player cannot close
        // the window with it.
        closeButton.gameObject.SetActive(_skip);
        objectives.Clear();
        // Active is null before the quest starts and after it ends, so no objective lines are
        // shown then.
        if (_order.Active != null)
        {
            var list = _order.Active.GetObjectives();
            for (int i = 0; i < list.Count; i++)
            {
                QuestLine line = objectives.GetItem<QuestLine>(i, true);
                line.Init(list[i]);
                line.SetActiveDivider(i < list.Count - 1);
            }
        }
        // The window opens only after all its content is filled in.
        Open();
    }
} // class QuestsInterface
