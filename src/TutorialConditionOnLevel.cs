/*
 * Completes a tutorial step once the player's level reaches Level. Begin checks the current level
 * first and subscribes only if that did not complete the step. WaitForAnimation chooses
 * PlayerExperience.LevelUpEvent over Player.OnLevelUp, and End removes the handler from whichever
 * event that flag names.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;

public class TutorialConditionOnLevel : TutorialCondition
{
    public const string Name = "Conditions/OnLevel";

    public int Level = 1;

    public bool WaitForAnimation = true;

    protected override void Begin()
    {
        OnLvlUp(Player.Current.level);

        if (IsComplete)
        {
            return;
        }

        if (WaitForAnimation)
        {
            PlayerExperience.LevelUpEvent += OnLvlUp;
        }
        else
        {
            Player.OnLevelUp += OnLvlUp;
        }
    }

    protected override void End()
    {
        // WaitForAnimation must keep the value it had at Begin, or the handler is removed from the
        // wrong event.
        if (WaitForAnimation)
        {
            PlayerExperience.LevelUpEvent -= OnLvlUp;
        }
        else
        {
            Player.OnLevelUp -= OnLvlUp;
        }
    }

    private void OnLvlUp(Player _player)
    {
        OnLvlUp(_player.level);
    }

    private void OnLvlUp(int _level)
    {
        if (_level >= Level)
        {
            Complete();
        }
    }
}
