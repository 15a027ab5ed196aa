public partial class GameCamera
{
	/// <summary>
	/// What some owner does not allow now.
	/// </summary>
	public static Restrictions GetRestrictions()
	{
		Restrictions result = Restrictions.None;
		foreach (Permission permission in permissions.Values)
		{
			result |= ~permission.Allowed;
		}
		return result;
	}
}
