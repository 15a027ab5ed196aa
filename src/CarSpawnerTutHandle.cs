/*
 * A tutorial step that turns car spawning on or off, then completes at once.
 */
using Mimenia.SDK.Tutorial;

public class CarSpawnerTutHandle : TutorialAction
{
    public const string Name = "CB/CarSpawnerStatus";

    public bool IsEnabled = true;

    protected override void Begin()
    {
        CarSpawner.Instance.IsEnabled = IsEnabled;

        Complete();
    }
}
