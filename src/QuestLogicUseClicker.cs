/*
 * Quest logic that counts clicks on clickers whose group index is listed in ClickerTypes and
 * completes once the count reaches Count. It subscribes to ClickerManager.OnClicked when the quest
 * begins and unsubscribes in OnEnd. Progress persists under the key "p", so OnStart completes at
 * once if the loaded value already meets Count. The objective hint comes from ClickerHint or from
 * the first drop item of the first clicker type. Show points at matching clicker entities or
 * starts an appearance timer.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Items;

public class QuestLogicUseClicker : QuestLogic
{
    public const string Name = "Quests/UseClicker";
    public const string Description = "Использовать кликеры указанных типов нужное число раз";

    /// <summary>
    /// Индексы типов кликера
    /// </summary>
    public List<int> ClickerTypes = new List<int>();
    /// <summary>
    /// Необходимое число использований кликера
    /// </summary>
    public int Count = 10;

    public StringLocale ClickerName = "Clickers";

    public StringLocale ClickerHint = string.Empty;

    public Sprite Icon;

    private int progress;

    protected override void OnQuestBegin()
    {
        base.OnQuestBegin();
        ClickerManager.OnClicked += OnClick;
    } // OnQuestBegin

    protected override void OnStart()
    {
        // For example, if a save restored progress 10 with Count 10, the quest completes here
        // without another click.
        if (progress >= Count) Complete();
    } // OnStart

    protected override void OnEnd()
    {
        ClickerManager.OnClicked -= OnClick;
    } // OnEnd

    private bool OnClick(ClickerManager.ClickerGroup _clickerGroup, object _element, GameObject _gameObject)
    {
        // Clicks from groups outside ClickerTypes are ignored. Every path returns true.
        if (ClickerTypes.IndexOf(_clickerGroup.index) < 0) return true;

        // With Count 10, the tenth matching click raises progress to 10 and completes the quest.
        // The progress notification below still fires afterwards.
        if (++progress >= Count) Complete();

        onProgressUpdate.Execute();

        return true;
    } // OnClick

    public override JsonObject Serialize()
    {
        JsonObject data = base.Serialize();
        data["p"] = this.progress;
        return data;
    } // Serialize

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        // A missing "p" entry restores progress as 0.
        this.progress = _data.Get("p", 0);
    } // Deserialize

    public override QuestActions.Objective
        GetObjectivesInfo()
    {
        // The hint is the localized ClickerHint text, used only when its tag is non-empty.
        var hint = !string.IsNullOrEmpty(ClickerHint.Tag)
            ? (string) ClickerHint
            : null;
        
        if (hint == null)
        {
            // Without a configured hint, this falls back to the hint of the first drop item for
            // the first listed clicker type.
            var allDropItems = ToolsDropper.GetAllDropItems(ClickerTypes.Get(0));
            if (allDropItems != null && allDropItems.Length > 0)
            {
                hint = GetItemHint(allDropItems[0].Data);
            }
        } // if (hint == null)

        return new QuestActions.Objective(
            this
          , Language.Get("QuestUseClicker") + ": " + ClickerName.Tag.CapitalLocalize()
          , hint
          , Icon
          , progress
          , Count);
    } // GetObjectivesInfo

    public override void
        Show()
    {
        if (ClickerManager.Instance == null) return;

        var dictClickerEntities = ClickerManager.Instance.GetGroupEntities(ClickerTypes);
        // If nothing is found, the lookup is retried with the extra argument set to false.
        if (dictClickerEntities.Count == 0) dictClickerEntities = ClickerManager.Instance.GetGroupEntities(ClickerTypes, false);

        if (dictClickerEntities.Count > 0)
        {
            ShowObject(dictClickerEntities);
        }
        else
        {
            // When no entities exist, this finds the prefab group for the first clicker type and
            // runs its appearance timer as a coroutine on this component.
            ClickerManager.PrefabGroup group = ClickerManager.Instance.temps.Find(x => x.Index == ClickerTypes[0]);
            StartCoroutine(ClickerManager.Instance.ShowAppearTimer(group));
        }
    } // Show
} // class QuestLogicUseClicker
