/*
 * Tutorial stage base whose cost is always zero, unlike conditions.
 */
namespace Mimenia.SDK.Tutorial
{
    public abstract class TutorialAction : TutorialStage
    {
        public override int GetCost()
        {
            return 0;
        }
    }
}
