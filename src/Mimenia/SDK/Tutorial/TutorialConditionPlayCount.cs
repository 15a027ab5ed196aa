/*
 * Completes a tutorial step based on how many times another tutorial has been played. Begin checks
 * the stored play count once. If the target tutorial is running, or the count fails the chosen
 * comparison, it waits on Tutorials.OnEnd and rechecks using the count that event reports for the
 * target. End removes that handler, so Begin and End must come in pairs.
 */
namespace Mimenia.SDK.Tutorial
{
    public class TutorialConditionPlayCount : TutorialCondition
    {
        public const string Name = "Conditions/TutorialPlayCount";

        public enum ConditionType
        {
            NotPlayed,
            Played,
            ExactValue,
            MoreThan,
            LessThan
        }

        public Tutorial Target;

        public ConditionType Type;

        public short Count;

        protected override void Begin()
        {
            // A running target defers the decision even when the stored count already matches, so
            // the count reported when it ends is what decides.
            if (Tutorials.IsPlaying(Target) || !CheckCondition(Tutorials.PlayCount(Target)))
            {
                Tutorials.OnEnd += OnTutorial;
            }
            else
            {
                Complete();
            }
        }

        protected override void End()
        {
            Tutorials.OnEnd -= OnTutorial;
        }

        /// <summary>
        /// Count is read only by ExactValue, MoreThan and LessThan; NotPlayed and Played ignore it.
        /// Example with Count 2: MoreThan passes at 3 but not at 2, LessThan passes at 0 or 1, and
        /// any other Type value yields false.
        /// </summary>
        private bool CheckCondition(int _playCount)
        {
            bool condition = false;

            switch (Type)
            {
                case ConditionType.NotPlayed:
                    condition = _playCount == 0;
                    break;

                case ConditionType.Played:
                    condition = _playCount > 0;
                    break;

                case ConditionType.ExactValue:
                    condition = _playCount == Count;
                    break;

                case ConditionType.MoreThan:
                    condition = _playCount > Count;
                    break;

                case ConditionType.LessThan:
                    condition = _playCount < Count;
                    break;
            }

            return condition;
        }

        void OnTutorial(Tutorial _tutorial, int _i)
        {
            if (_tutorial == Target && CheckCondition(_i))
            {
                Complete();
            }
        }
    }
}
