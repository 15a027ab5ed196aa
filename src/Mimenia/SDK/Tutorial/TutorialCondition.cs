/*
 * Tutorial stage base that adds one to a branch's total cost.
 */
namespace Mimenia.SDK.Tutorial
{
    public abstract class TutorialCondition : TutorialStage
    {
        public override int GetCost()
        {
            return 1;
        }
    }
}
