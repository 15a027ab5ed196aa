/*
 * Runs a feed panel for producer entities in one of three modes, chosen from the clicked
 * producer's state: a running timer, a product ready to collect, or an idle producer that needs a
 * recipe. SetTargets sets the mode and builds the target list. SetUIInfo fills the panel for that
 * mode, and DragHandle collects from or starts a job on each producer the user drags over. When a
 * drag ends, the panel moves to another nearby matching producer or closes. The VIP elements
 * follow the subscription booster while the panel is shown and are hidden while it is hidden or
 * closed.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 649
public class UIProduceInterface : UIFeedBase
{	
	private enum Mode { Timer, Collect, BeginJob }	
	
	[SerializeField] private GameObject vipBadge;
	[SerializeField] private GameObject vipIndicator;
	
	[SerializeField] private EntityCategory[] massSelectCategories = new EntityCategory[0];
	
	/// <summary>
	/// SetTargets writes this field, and SetUIInfo, DragHandle and OnRecipeeDragEnd read it, so
	/// SetTargets must run before them.
	/// </summary>
	Mode mode;
	
	void SetActiveVIPElements(bool _active)
	{
		vipIndicator.SetActive(_active);
		vipBadge.SetActive(_active);
	}
	
	protected override void SetTargets(EntityBase _entity)
	{						
		// This direct cast throws InvalidCastException if the entity is not an EntityProducer.
		EntityProducer producer = (EntityProducer)_entity;
			
		if (producer.IsWorking())
		{
			mode = Mode.Timer;
		}
		else
		{
			mode = producer.IsReady() ? Mode.Collect : Mode.BeginJob;
		}
		
		// A working producer outside the mass-select categories gets a single target. Every other
		// case builds a group of producers from the same category.
		if (mode == Mode.Timer && ! massSelectCategories.Contains(_entity.EntityData.Category))
		{
			target = _entity;
			return;
		}							
		
		Sprite harvestSprite = _entity.GetSettings<ComponentJobQueueSettings>().CollectorImage;		
		List<EntityBase> entities = _entity.Controller.GetEntities(_entity.EntityData.Category);
		
		// The loop runs backwards so that RemoveAt does not shift entries not yet checked. It
		// keeps only entities whose CollectorImage matches the clicked entity's sprite.
		for(int i = entities.Count - 1; i >= 0; -- i)
		{
			ComponentJobQueueSettings settings = entities[i].GetSettings<ComponentJobQueueSettings>();
				
			if (settings == null || settings.CollectorImage != harvestSprite)
			{
				entities.RemoveAt(i);
			}
		}
		
		// In timer mode only producers that are working stay in the list, and they are ordered by
		// distance from the clicked entity.
		if (mode == Mode.Timer)
		{
			for(int i = entities.Count - 1; i >= 0; -- i)
			{
				EntityProducer productionItem = entities[i] as EntityProducer;
				
				if (productionItem == null || !productionItem.IsWorking())
				{
					entities.RemoveAt(i);				
				}
			}
			
			GameCamera.Instance.SortByDistance(entities, _entity.ViewObjectPosition);
		}
		
		// Removing and then inserting at index 0 puts the clicked entity first exactly once, even
		// if the filters dropped it. For example, [B, A, C] with A clicked becomes [A, B, C].
		entities.Remove(_entity);
		
		entities.Insert(0, _entity);
		
		targets = entities.ToArray();
	}
	
	protected override void SetUIInfo(ref UIFeedBase.FeedUIResult _info)
	{
		switch (mode)
		{
			case Mode.Timer:
				_info.ProgressbarTargets = targetJobs;
				_info.AutoMainTarget = false;
				SetActiveVIPElements(false);
				break;

			case Mode.Collect:
				_info.HarvestSprite = targetJob.Settings.CollectorImage;				
				SetActiveVIPElements(false);
				break;

			case Mode.BeginJob:				
				List<ItemCraftData> recipes = targetJob.Settings.RecipeList;
				
				// An empty recipe list leaves Receipes at whatever value it already had.
				if (recipes.Count > 0)
				{
					_info.Receipes = recipes;
				}
				
				SetActiveVIPElements(VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion));
				
				break;
		}
	}
	
	public override void OnClose()
	{	
		base.OnClose();
		StartQueueClear();
		SetActiveVIPElements(false);
	}
	
	protected override bool DragHandle(GameObject _mouseObject, int _reciepeId)
	{
		EntityView mouseComponent = _mouseObject.GetComponent<EntityView>();
		
		if (mouseComponent == null)
		{
			return false;
		}
		
		EntityProducer entity = mouseComponent.Entity as EntityProducer;
		
		if (entity == null || targets.IndexOf<EntityBase>(entity) < 0 || IsInCollectedItem(entity))  
		{
			return false;
		}
		
		// For farms, an entity other than the main target is refused until IsCollected is true.
		if (target.EntityData.Category == EntityCategory.Farm && entity != target && !IsCollected)
		{
			return false;
		}
		
		switch (mode)
		{
			case Mode.Collect:
				
				// The && short-circuits, so TryCollect is called only on a producer that is ready.
				if (entity.IsReady() && entity.TryCollect(null))
                {
					HidePanelAndItems();
					AddInCollectedItem(entity);
					return true;
				}
				
				break;
				
			case Mode.BeginJob:
			
				if (entity.IsIdle()) 
				{					
					HidePanelAndItems();
					ItemCraftData recipe = ItemDatabase.instance[_reciepeId].GetRecipe(entity.EntityData);
					
					// A recipe that cannot start now is queued with its item icon.
					// OnRecipeeDragEnd starts the queue later.
					if (entity.CanStart(recipe))
					{
						entity.StartJob(recipe);
					}
					
					else
					{
						StartQueueAdd(entity, recipe.Item.Data.icon);
					}
					
					AddInCollectedItem(entity);									
					return true;
				}
				
				break;
		}
		
		return false;
	}
	
	protected override void OnRecipeeDragEnd(int _recipeID, bool _isCanceled)
	{						
		ShowPanelAndItems();
		
		// A cancelled drag, or one that handled nothing, only restores the panel and keeps it
		// open.
		if (_isCanceled || ! IsCollected)
		{
			return;
		}
		
		switch(mode)
		{
			case Mode.BeginJob:
		
				// After the queued jobs start, no next producer is sought, and the panel falls
				// through to Close.
				if (startQueue != null)
				{
					StartQueueJobStart(_recipeID);
					StartQueueClear();		
				}
			
				else if(ShowNext(FindNearestJobless))			
				{
					return;
				}				

				break;
			
			case Mode.Collect:

				if(ShowNext(FindNearestDropless))
				{
					return;
				}
		
				break;
		}
		
		Close();
	}
	
	/// <summary>
	/// Returns true and keeps the panel open when any target job's entity meets the condition. It
	/// then retargets to the nearest matching entity in targets.
	/// </summary>
	bool ShowNext(Func<EntityBase, bool> _condition)
	{				
		foreach(ComponentJobQueueData entity in targetJobs)
		{
			if (_condition(entity.Entity))			
			{			
				EntityBase nearestEntity = GameCamera.Instance.FindNearest<EntityBase>(targets, _condition);
				MapObject mapObject = nearestEntity.GetData<ComponentMapObjectData>().mapObject;
				
				SwitchFirstTarget(nearestEntity);				
							
				// Скроллим камеру и подсвечиваем выбранный продуцент
				
				SelectionHighlight.instance.ShowHighlight(mapObject, false);
				GameCamera.Instance.Show(mapObject, 0f, false);
				
				ShowPanelAndItems();
				return true;
			}
		}
		
		return false;
	}
	
	bool FindNearestJobless(EntityBase _entity)
	{
		// A squared distance over 100 means farther than 10 units from the camera point, and it
		// avoids a square root. An offset of (6, 0, 8) gives exactly 100 and still passes.
		if ((_entity.ViewObjectPosition - GameCamera.PointCamera()).sqrMagnitude > 100)
		{
			return false;
		}
				
		ComponentJobQueueData data = _entity.GetData<ComponentJobQueueData>();
		
		return ! data.GotDrop() && ! data.GotJob();
	}
	
	bool FindNearestDropless(EntityBase _entity)
	{
		if ((_entity.ViewObjectPosition - GameCamera.PointCamera()).sqrMagnitude > 100)
		{
			return false;
		}
		
		ComponentJobQueueData data = _entity.GetData<ComponentJobQueueData>();
		
		return data.GotDrop();
	}
	
	protected override void ShowPanelAndItems()
	{
		base.ShowPanelAndItems();
		SetActiveVIPElements(VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion));
	}
	
	protected override void HidePanelAndItems()
	{
		base.HidePanelAndItems();
		SetActiveVIPElements(false);
	}
}
#pragma warning restore 649
