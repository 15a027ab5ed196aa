/*
 * Replaces build progress with a fence count: each player decoration for which a fence of kind
 * Data exists counts once, regardless of SelectionType or IncludeIncomplete.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;

public class QuestLogicBuildFence : QuestLogicBuild
{
    public new const string Name = "Quests/BuildFence";
    public new const string Description = "Построить указанное количество заборов.";

    public override int GetProgress()
    {
        int _i = 0;
        foreach (var _ed in Player.Current.Entities.GetEntities(EntityCategory.Decoration))
        {
            if (HouseFenceBuilder.Instance.FenceExists(_ed.ID, Data.id))
            {
                _i++;
            }
        }
        return _i;
    }
}
