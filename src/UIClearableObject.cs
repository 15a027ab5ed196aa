/*
 * Feed window for a clearable entity. It listens to the entity's clear-end event while it is open
 * and closes itself once clearing succeeds. Starting a recipe drag begins clearing and hides the
 * panel. While dragging, DragHandle drains life from the target's clearable items. Ending the drag
 * restores the panel and ends clearing.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;

public class UIClearableObject : UIFeedBase {
	protected override void SetTargets(Mimenia.SDK.Entities.EntityBase _entity) {
		var entity = _entity as EntityClearable;
		if (entity != null) {
			targets = new Mimenia.SDK.Entities.EntityBase[1] { entity };
			entity.OnClearEnd += OnCleared;
		} else {
			// Any other entity type leaves the window with no targets.
			targets = null;
		}
	}

	public override void OnClose() {

		base.OnClose();
		var entity = target as EntityClearable;
		if (entity != null) {
			entity.OnClearEnd -= OnCleared;
		}
	}

	void OnCleared(bool _b) {
		if (_b) {
			// Cleared after Close, which unsubscribes from the entity.
			Close();
			target = null;
		}
	}

	protected override void OnRecipeDragStart(int _reciepeId) {

		base.OnRecipeDragStart(_reciepeId);
		// This is a direct cast, so the target is expected to be an EntityClearable whenever a
		// drag starts.
		EntityClearable entity = (EntityClearable)target;
		entity.ClearingBegin();
		HidePanelAndItems();
	}

	protected override void OnRecipeeDragEnd(int _recipeID, bool _isCanceled) {

		base.OnRecipeeDragEnd(_recipeID, _isCanceled);
		ShowPanelAndItems();
		EntityClearable entity = (EntityClearable)target;
		if (entity != null) {
			entity.ClearingEnd();
		}
	}


	protected override bool DragHandle(GameObject _mouseObject, int _reciepeId) {
		ClearableObjectItem entity = _mouseObject.GetComponent<ClearableObjectItem>();
		if (entity != null && entity.State < ClearableObjectItem.ClearState.ClearingEnd) {
			// Items belonging to another entity are not damaged.
			if (target != entity.Owner.Owner)
				return false;
			// Damage scales with frame time. For example, a DamagePerSecond of 10 over a 0.02 s
			// frame removes 0.2 life.
			entity.Life -= entity.DamagePerSecond * Time.deltaTime;
			entity.State = entity.Life <= 0 ? ClearableObjectItem.ClearState.ClearingEnd : ClearableObjectItem.ClearState.Clearing;
			return true;
		}
		return false;
	}

	protected override void SetUIInfo(ref UIFeedBase.FeedUIResult _info) {

		_info.HarvestSprite = targetJob.Settings.CollectorImage;
	}
}
