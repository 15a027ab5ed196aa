using System.Collections;
using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// Покупатель: бродит по своему пути (UnitPath), а пока держит место у прилавка (CustomerSpawner) - у точки заказа.
/// Место и заказ из пула он берёт сам (Visiting).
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

	private Coroutine visiting;

	protected override void OnViewEnable()
	{
		Walk();
		if (visiting == null) visiting = StartCoroutine(Visiting());
	}

	/// <summary>
	/// Each second of its stroll the customer looks for a free place at the counter while the pool holds an order:
	/// it takes the place with an order of the pool, walks to it, asks there for the place's Wait time, then frees the
	/// place and strolls on.
	/// </summary>
	IEnumerator Visiting()
	{
		var look = new WaitForSeconds(1f);
		while (true)
		{
			yield return look;
			Unit unit = GetViewComponentInChildren<Unit>();
			if (unit == null || QuestPoint == null || QuestPoint.IsEmtpy() || !CustomerSpawner.CanTakePosition(this))
				continue;
			CustomerSpawner.TakePosition(this);
			UnitPathPosition place = QuestPoint.GetRandom();
			unit.Move(place.GetRandomPoint());
			while (unit != null && unit.IsMoving)
				yield return null;
			yield return new WaitForSeconds(place.Wait.GetRandom());
			CustomerSpawner.FreePosition(this);
			Walk();
		}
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
