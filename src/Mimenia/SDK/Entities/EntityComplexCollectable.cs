/*
 * A collectable entity whose lives equal the number of ClearSteps, each step naming the item
 * needed for that collection. The view's ModeSwitcher mode tracks lives spent; AdvanceStage sets
 * it and destroys the entity once lives reach zero and the mode already shows the last stage.
 * Forced hiding is kept as the BROKEN state, which stops the view being instantiated.
 * EntityGarbage is a non-draggable collectable that writes a compact save when default and
 * damaged, and raises OnRemoved on a non-clearing destroy.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Entities;
using System;
using UnityEngine;
using ME;

[HideEntities]
public class EntityComplexCollectable : EntityCollectable, IEntityHidden
{
	public ClearStep[] ClearSteps = new ClearStep[0];
	public bool AutoAdvanceStages = true;

	[SerializeField, Tooltip("Если истина - сущность будет принудительно скрыта пока значение не будет изменено вручную")] bool isForcedHidden;

	public bool IsForcedHidden
	{
    // Hidden is read from the BROKEN state, not from isForcedHidden; setting false returns the
    // state to NONE and recreates the view.
    get { return this.CurrentEntityState == EntityState.BROKEN; }
    set
    {
      if (this.IsForcedHidden == value)
        return;

      this.CurrentEntityState = value ? EntityState.BROKEN : EntityState.NONE;

      if (value)
      {
        this.ViewObjectDestroy();
      }
      else
      {
        this.ViewObjectCreate();
      }
    }
	}

	ModeSwitcher liveModes;

	public override ItemData ItemRequired
	{
    get
    {
      // The step index is lives spent, so with three steps and two lives left it reads step 1; a
      // null step means no item is required.
      var clearStep = this.ClearSteps.Get(this.LivesMax - this.Lives);
      if (clearStep == null)
        return null;

      return ItemDatabase.instance[clearStep.ItemRequired.First(-1)];
    }
	}

	[Serializable]
	public class ClearStep
	{
		[Id(typeof(ItemDatabase))] public int[] ItemRequired;
	}

	protected override void Init()
	{
    // The serialized flag only seeds the state here; later reads go through CurrentEntityState.
    this.IsForcedHidden = this.isForcedHidden;
    base.Init();

    // Lives restart at full, one per clear step; the byte cast wraps beyond 255 steps.
    this.LivesMax = (byte)this.ClearSteps.Length;
    this.Lives = this.LivesMax;

    this.GetData<ComponentMapObjectData>().IsDraggable = false;

    // With auto-advance off, stages change only through explicit AdvanceStage calls or a BUILD
    // state request.
    this.AutoDestroy = this.AutoAdvanceStages;
	}

	protected override GameObject ViewObjectInstantiate(EntityData _entity)
	{
    if (this.IsForcedHidden)
      return null;

    return base.ViewObjectInstantiate(_entity);
	}

	protected override void OnViewEnable()
	{
		this.liveModes = this.GetViewComponentInChildren<ModeSwitcher>();
		this.AdvanceStage();
	}


	protected override void OnViewDisable()
	{
    base.OnViewDisable();
    this.liveModes = null;
	}

	public void AdvanceStage()
	{
    var mode = this.LivesMax - this.Lives;
    if (this.liveModes != null)
    {
      // At zero lives the first call moves the mode to the final stage and the next call destroys,
      // so the last stage is shown before removal.
      if ((this.liveModes.Mode == mode) && this.Lives <= 0)
      {
        this.DestroySelf();
      }
      this.liveModes.Mode = mode;
    }
	}

	protected override void CollectLivesChange()
	{
    base.CollectLivesChange();

    if (this.liveModes != null && this.AutoAdvanceStages)
      this.AdvanceStage();
	}

	protected override EntityState OnStateChanged(EntityState _newState)
	{
    // A BUILD request advances the stage and keeps the current state instead of switching to
    // BUILD.
    if (_newState == EntityState.BUILD)
    {
      this.AdvanceStage();
      return this.CurrentEntityState;
    }

    return _newState;
	}
}

namespace Mimenia.SDK.Entities
{
  public class EntityGarbage : EntityCollectable
  {
    public static event Action<EntityGarbage> OnRemoved;

    protected override void Init()
    {
      base.Init();
      this.GetData<ComponentMapObjectData>().IsDraggable = false;
    }

    public override JsonObject Serialize()
    {
      // A default entity at full lives saves nothing; a damaged one saves only its id and lives.
      if (!this.IsDefault)
        return base.Serialize();

      if (this.Lives == this.LivesMax)
        return null;

      var json = new JsonObject();
      json.Add("eId", this.ID);
      json.Add("lv", this.Lives);
      return json;
    }

    protected override void CollectLivesChange()
    {
      // Registers a one-shot handler only when no other collect animation is set; the handler
      // removes itself on its first run.
      if (EntityCollectable.onCollectAnimation == null)
        EntityCollectable.onCollectAnimation += DefaultCollectAnimation;

      base.CollectLivesChange();
    }

    System.Collections.IEnumerator DefaultCollectAnimation(EntityCollectable _entityCollectable)
    {
      EntityCollectable.onCollectAnimation -= DefaultCollectAnimation;

      var map = this.GetData<ComponentMapObjectData>();
      // Clicks stay blocked from one frame after the start until 0.6 seconds before the collect
      // animation ends.
      map.IsClickableSet(this, false, 5);
      yield return null;
      yield return new WaitForSeconds(this.anims.TimeTillAnimationEnd - 0.6f);
      map.IsClickableReset(this);
    }

    public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
    {
      // Destroys done while clearing skip the OnRemoved event.
      if (!_isClearing)
        OnRemoved.Execute(this);

      base.Destroy(_isClearing, _removeViewObject);
    }
  }
}
