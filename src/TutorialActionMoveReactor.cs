/// <summary>
/// An entity that is told when TutorialActionMove starts and stops moving it.
/// </summary>
public interface TutorialActionMoveReactor
{
    void TutorialMoveBegin();
    void TutorialMoveEnd();
}
