using Mimenia.SDK.Entities;

/// <summary>
/// Покупатель: бродит по своему пути (UnitPath), а пока держит место у прилавка (CustomerSpawner) - у точки заказа.
/// Пути выдаёт CustomerSpawner при создании.
/// </summary>
public class EntityCustomer : EntityBase
{
	public UnlockableValue ShowRequired = new UnlockableValue();

	public UnitPath QuestPoint { get; private set; }
	protected UnitPath walkPath;
	public UnitPath WalkPath
	{
		get { return walkPath; }
	}

	protected override void Init()
	{
		ShowRequired.Init(Player);
	}

	public void SetPath(UnitPath _questPoint, UnitPath _walkPath)
	{
		QuestPoint = _questPoint;
		walkPath = _walkPath;
		Walk();
	}

	protected override void OnViewEnable()
	{
		Walk();
	}

	/// <summary>
	/// Sends the view's unit round the quest point while the customer holds a trade position, round its walk path otherwise.
	/// </summary>
	public void Walk()
	{
		Unit unit = GetViewComponentInChildren<Unit>();
		UnitPath path = CustomerSpawner.IsActive(this) ? QuestPoint : WalkPath;
		if (unit != null && path != null && !path.IsEmtpy()) unit.MoveAround(path);
	}

	/// <summary>
	/// The view cheers.
	/// </summary>
	protected void PlayHappy()
	{
		anims.SwitchToState("Happy");
	}
}
