using Mimenia.SDK.GUI;

/// <summary>
/// Окно заказов доски.
/// </summary>
public class UIOrdersInterface : WindowBase
{
	/// <summary>
	/// The order board whose orders the window shows.
	/// </summary>
	public static EntityBoard questManager;
}
