using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;

/// <summary>
/// Панель над выбранной сущностью: её рецепты и корзину сбора тащат на сущности карты. Наследник выбирает цели
/// (SetTargets), то, что панель покажет (SetUIInfo), и что делать с сущностью под пальцем (DragHandle).
/// </summary>
public abstract class UIFeedBase : WindowBase, ITargetedWindow
{
	public struct FeedUIResult
	{
		/// <summary>The basket; none when null.</summary>
		public Sprite HarvestSprite;
		public List<ItemCraftData> Receipes;
		/// <summary>Jobs whose timers UIProgressInterface shows; none when null.</summary>
		public ComponentJobQueueData[] ProgressbarTargets;
		/// <summary>The panel stands over the main target.</summary>
		public bool AutoMainTarget;
		public bool HarvestActive;
		public bool RecipesActive;
		/// <summary>A recipe shows its first ingredient instead of its product.</summary>
		public bool ShowRecipeComponent;
		/// <summary>Nothing to do: the panel closes.</summary>
		public bool AutoClose;
	}

	private static UIFeedBase opened;

	[SerializeField]
	private CanvasGroup panel;

	[SerializeField]
	private GUIList recipes;

	[SerializeField]
	private DragItemPrefab harvest;

	protected EntityBase target;
	protected EntityBase[] targets;
	protected ComponentJobQueueData targetJob;
	protected ComponentJobQueueData[] targetJobs = new ComponentJobQueueData[0];

	/// <summary>
	/// Entities that waited for ingredients during the drag; their jobs start when it ends.
	/// </summary>
	protected List<EntityBase> startQueue;

	/// <summary>
	/// Entities handled during this drag.
	/// </summary>
	protected readonly HashSet<EntityBase> CollectedItem = new HashSet<EntityBase>();

	private bool autoMainTarget;
	private int dragId;

	protected bool IsDragging { get; private set; }

	protected bool IsCollected
	{
		get { return CollectedItem.Count > 0; }
	}

	/// <summary>
	/// The cell of the item among the recipes of the open panel; _activeOnly skips hidden cells. Null when there is none.
	/// </summary>
	public static GameObject GetItemObject(ItemData _item, bool _activeOnly)
	{
		if (opened == null)
			return null;
		foreach (DragItemPrefab cell in opened.recipes.GetComponentsInChildren<DragItemPrefab>(!_activeOnly))
		{
			if (cell.ItemId == _item.id)
				return cell.gameObject;
		}
		return null;
	}

	public EntityBase[] GetTargets()
	{
		return targets;
	}

	public override bool Open(EntityBase _entity)
	{
		return Init(_entity);
	}

	/// <summary>
	/// Fills the panel for the entity and opens it; false when there is nothing to show.
	/// </summary>
	public bool Init(EntityBase _entity)
	{
		Subscribe(false);
		target = null;
		targets = null;
		SetTargets(_entity);
		if (targets == null && target != null)
			targets = new[] { target };
		if (targets == null || targets.Length == 0)
			return false;
		if (target == null)
			target = targets[0];
		SwitchFirstTarget(target);

		FeedUIResult info = new FeedUIResult { AutoMainTarget = true, HarvestActive = true, RecipesActive = true };
		SetUIInfo(ref info);
		if (info.AutoClose)
		{
			Close();
			return false;
		}
		autoMainTarget = info.AutoMainTarget;
		harvest.gameObject.SetActive(info.HarvestSprite != null && info.HarvestActive);
		if (harvest.gameObject.activeSelf)
			harvest.InitHarvest(info.HarvestSprite);
		recipes.Clear();
		if (info.Receipes != null && info.RecipesActive)
		{
			foreach (ItemCraftData recipe in info.Receipes)
				recipes.GetItem<DragItemPrefab>().Init(recipe, info.ShowRecipeComponent);
		}
		if (info.ProgressbarTargets != null)
			GUIElement<WindowBase>.GetElement<UIProgressInterface>().Init(info.ProgressbarTargets);

		Subscribe(true);
		Open();
		AfterInit();
		return true;
	}

	/// <summary>
	/// Makes the entity the main target, first among the targets.
	/// </summary>
	protected void SwitchFirstTarget(EntityBase _entity)
	{
		int index = targets.IndexOf(_entity);
		targets[index] = targets[0];
		targets[0] = _entity;
		target = _entity;
		targetJobs = Array.ConvertAll(targets, _t => _t.GetData<ComponentJobQueueData>());
		targetJob = targetJobs[0];
	}

	private void Subscribe(bool _on)
	{
		foreach (ComponentJobQueueData jobs in targetJobs)
		{
			if (jobs == null)
				continue;
			jobs.OnProduceEnqueue -= OnProduceEnqueue;
			jobs.OnProduceBegin -= OnProduceBegin;
			jobs.OnProduceFinish -= OnProduceEnd;
			if (!_on)
				continue;
			jobs.OnProduceEnqueue += OnProduceEnqueue;
			jobs.OnProduceBegin += OnProduceBegin;
			jobs.OnProduceFinish += OnProduceEnd;
		}
	}

	protected abstract void SetTargets(EntityBase _entity);

	protected abstract void SetUIInfo(ref FeedUIResult _info);

	/// <summary>
	/// The entity's object is under the dragged item: true when it took the drag.
	/// </summary>
	protected virtual bool DragHandle(GameObject _mouseObject, int _reciepeId)
	{
		return false;
	}

	protected virtual void AfterInit()
	{
	}

	protected virtual void OnQueueUpdate()
	{
	}

	protected virtual void OnRecipeDragStart(int _reciepeId)
	{
	}

	protected virtual void OnRecipeeDragEnd(int _recipeID, bool _isCanceled)
	{
	}

	protected virtual void OnProduceEnqueue(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
	{
	}

	protected virtual void OnProduceBegin(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
	{
	}

	protected virtual void OnProduceEnd(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
	{
	}

	protected virtual void ShowPanelAndItems()
	{
		panel.alpha = 1f;
	}

	protected virtual void HidePanelAndItems()
	{
		panel.alpha = 0f;
	}

	protected void AddInCollectedItem(EntityBase _entity)
	{
		CollectedItem.Add(_entity);
	}

	protected bool IsInCollectedItem(EntityBase _entity)
	{
		return CollectedItem.Contains(_entity);
	}

	/// <summary>
	/// The entity waits for the ingredients shown by the icon over it.
	/// </summary>
	protected void StartQueueAdd(EntityBase _entity, Sprite _icon)
	{
		if (startQueue == null)
			startQueue = new List<EntityBase>();
		startQueue.Add(_entity);
		Bubbles.ShowIcon(_entity.ViewObjectTransform, _icon, (Action)null);
	}

	/// <summary>
	/// The waiting entities start the recipe of the item, those that can.
	/// </summary>
	protected void StartQueueJobStart(int _recipeId)
	{
		foreach (EntityBase entity in startQueue)
		{
			EntityProducer producer = entity as EntityProducer;
			if (producer != null)
				producer.StartJob(ItemDatabase.instance[_recipeId]);
		}
	}

	protected void StartQueueClear()
	{
		if (startQueue == null)
			return;
		foreach (EntityBase entity in startQueue)
			Bubbles.HideIcon(entity.ViewObjectTransform);
		startQueue = null;
	}

	public override void OnOpen()
	{
		opened = this;
		DragItemPrefab.OnDragStart += DragStart;
		DragItemPrefab.OnDragEnd += DragEnd;
	}

	/// <summary>
	/// A closed (switched off) or destroyed panel takes no more drags.
	/// </summary>
	protected override void OnDisable()
	{
		if (opened == this)
			opened = null;
		DragItemPrefab.OnDragStart -= DragStart;
		DragItemPrefab.OnDragEnd -= DragEnd;
	}

	public override void OnClose()
	{
		Subscribe(false);
		IsDragging = false;
		UIProgressInterface progress = GUIElement<WindowBase>.GetElement<UIProgressInterface>();
		if (progress != null)
			progress.Close();
	}

	private void DragStart(int _id)
	{
		dragId = _id;
		IsDragging = true;
		CollectedItem.Clear();
		OnRecipeDragStart(_id);
	}

	private void DragEnd(int _id, bool _isCanceled)
	{
		Update();
		IsDragging = false;
		OnRecipeeDragEnd(_id, _isCanceled);
		CollectedItem.Clear();
	}

	/// <summary>
	/// While a cell is dragged, the object under it is offered every frame.
	/// </summary>
	private void Update()
	{
		if (IsDragging && DragItemPrefab.Hovered != null)
			DragHandle(DragItemPrefab.Hovered, dragId);
	}

	private void LateUpdate()
	{
		if (autoMainTarget && target != null && GameCamera.Instance != null)
			panel.transform.position = GameCamera.Instance.Camera.WorldToScreenPoint(target.ViewObjectPosition);
	}
}
