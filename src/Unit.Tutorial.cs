/// <summary>
/// Walking a BezierPath.
/// </summary>
public partial class Unit
{
	public bool Move(BezierPath _path)
	{
		return Move(_path.GetPoints());
	}
}
