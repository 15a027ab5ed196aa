using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using UnityEngine;

/// <summary>
/// Указывает рецепт интерфейса в качетсве цели. Окно производства уже должно быть открыто на этот момент
/// </summary>
public class TutorialActionSelectReceipe : TutorialAction {
    public const string Name = "Targets/UISelectReceipe";
    public const string Description = "Указывает рецепт интерфейса в качетсве цели. Окно производства уже должно быть открыто на этот момент";

    public ItemData Data;

    protected override void Begin() {
        // Old UI targets are cleared first, so a missing recipe leaves no UI target at all.
        Owner.UITargets.Clear();

        var gameObject = UIFeedBase.GetItemObject(Data, true);

        if (gameObject == null) {
            Debug.LogWarning("No recepie for item " + Data + " found! Abort!");
        } else {
            Owner.UITargets.Add(gameObject);
        }

        // Camera restrictions are refreshed even when nothing was found, so they match the new
        // target set.
        GameCamera.UpdateRestrictions();
        Complete();
    }
}
