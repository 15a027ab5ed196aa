/*
 * A tutorial step that sets whether citizens spawn, through the spawner's shared instance, and
 * then completes at once.
 */
using Mimenia.SDK.Tutorial;

// ReSharper disable once CheckNamespace
public class CitizenSpawnerTutHandle : TutorialAction
{

    public const string Name = "CB/CitizenSpawnerStatus";

    public bool IsEnabled = true;

    protected override void Begin()
    {
        CitizenSpawner.Instance.IsEnabled = IsEnabled;

        Complete();
    }
}
