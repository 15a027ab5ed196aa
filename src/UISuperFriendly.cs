using Mimenia.SDK.GUI;

/// <summary>
/// Окно друзей: подарки и посещения.
/// </summary>
public class UISuperFriendly : WindowBase
{
}
