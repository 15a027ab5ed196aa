namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    /// A tutorial of the game: Tutorials keeps how many times the player has played it through.
    /// </summary>
    public class Tutorial : TutorialBase
    {
        protected override void OnBegin()
        {
            Tutorials.Begin(this);
        }

        protected override void OnEnd(bool _complete)
        {
            Tutorials.End(this, _complete);
        }
    }
}
