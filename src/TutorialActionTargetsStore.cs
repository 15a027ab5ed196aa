/*
 * Saves, appends, clears or restores the owner's target lists in one of five slots, so later
 * actions can reload them. The slots belong either to the Root controller in Store or to the
 * shared GlobalStore. Per-controller slots are dropped when the root raises OnStopEvent. Load
 * replaces the owner's targets with the slot's contents and refreshes the camera restrictions.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionTargetsStore : TutorialAction
{
	public const string Name = "Targets/StoreTargets";

	/// <summary>
	/// Keeps Slot within 0 to 4 when edited in the inspector.
	/// </summary>
	[Range(0, STORE_SIZE - 1)]
	public int Slot = 0;

	public StoreAction Action = StoreAction.Replace;

	public bool UseGlobalStorage = false;
	const int STORE_SIZE = 5;

	public enum StoreAction
	{
		Replace,
		Add,
		Clear,
		Load
	}

	/// <summary>
	/// Static, so it is shared by every instance of this action.
	/// </summary>
	static readonly Dictionary<ITutorialStageController, StoredData[]> Store = new Dictionary<ITutorialStageController, StoredData[]>();
	static readonly StoredData[] GlobalStore = new StoredData[STORE_SIZE];

	class StoredData
	{
		public List<EntityBase> Entities = new List<EntityBase>();
		public List<GameObject> UI = new List<GameObject>();
	}

	protected override string Autoname()
	{
		return $"{base.Autoname()}: {Action}, Slot {Slot}"; ;
	}

	protected override void Begin()
	{
		// Removing the handler before adding it keeps a single subscription when Begin runs again.
		Root.OnStopEvent -= OnOwnerStopped;
		Root.OnStopEvent += OnOwnerStopped;
		StoredData[] data;
		if (Action == StoreAction.Clear)
		{
			if (!UseGlobalStorage)
			{
				if (Store.TryGetValue(Root, out data))
				{
					// Clearing a controller that has no array does nothing.
					data[Slot] = null;
				}
			}
			else
			{
				GlobalStore[Slot] = null;
			}

			Complete();
			return;
		}

		if (!UseGlobalStorage)
		{
			if (!Store.TryGetValue(Root, out data))
			{
				data = new StoredData[STORE_SIZE];
				Store.Add(Root, data);
			}
		}
		else
			data = GlobalStore;

		// Slots are created lazily, so loading from an unused slot empties the owner's targets.
		var d = data[Slot];
		if (d == null)
		{
			d = new StoredData();
			data[Slot] = d;
		}

		switch (Action)
		{
			case StoreAction.Replace:
				d.Entities.Clear();
				d.UI.Clear();
				d.Entities.AddRange(Owner.Targets);
				d.UI.AddRange(Owner.UITargets);
				break;
			case StoreAction.Add:
				d.Entities.AddRange(Owner.Targets);
				d.UI.AddRange(Owner.UITargets);
				break;
			case StoreAction.Load:
				Owner.Targets.Clear();
				Owner.UITargets.Clear();
				Owner.Targets.AddRange(d.Entities);
				Owner.UITargets.AddRange(d.UI);
				GameCamera.UpdateRestrictions();

				break;
		}

		Complete();
	}

	void OnOwnerStopped(ITutorialStageController _tutorialStageController)
	{
		// Only per-controller data is removed. GlobalStore outlives the root.
		if (!ReferenceEquals(_tutorialStageController, null))
			Store.Remove(_tutorialStageController);
	}
}
