/// <summary>
/// Completes the quest once a Facebook login is seen. OnStart finishes at once if the player is
/// already logged in; otherwise it subscribes to the login event. OnEnd removes that subscription
/// so the handler does not outlive the quest.
/// </summary>
public class QuestLogicFBConnect : QuestLogic
{
    public const string Name = "Social/FacebookLogin";

    public QuestLogicFBConnect()
    {

    }

    protected override void OnStart()
    {
        if (Mimenia.SDK.SocialPlatforms.SocialManager.facebookLoggedIn)
            Complete();
        else
            Mimenia.SDK.SocialPlatforms.SocialManager.OnLogin += OnLogin;
    }


    protected override void OnEnd()
    {
        Mimenia.SDK.SocialPlatforms.SocialManager.OnLogin -= OnLogin;
    }

    /// <summary>
    /// A failed login (false) is ignored, and the subscription stays in place for a later attempt.
    /// </summary>
    void OnLogin(bool _b)
    {
        if(_b)
            Complete();
    }

    public override QuestActions.Objective GetObjectivesInfo()
    {
        return new QuestActions.Objective(this, "QuestFBConnect".Localize(), Bubbles.GetSprite(Icons.facebook), Mimenia.SDK.SocialPlatforms.SocialManager.facebookLoggedIn);
    }


    public override void Show()
    {
        Mimenia.SDK.GUI.GUIManager.Instance.OpenWindow<UISettingsInterface>();
    }
}
