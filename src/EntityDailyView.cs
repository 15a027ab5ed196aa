/*
 * Delays a daily entity's item rewards so that they appear as drops from ItemDropPoint. Before
 * collection, item effects start being buffered. After collection, each buffered effect is
 * retargeted as a drop and replayed after DropTimeout seconds. OnDestroy removes both
 * subscriptions.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityDailyView : MonoBehaviour, IEntityView {
	public GameObject ItemDropPoint;
	protected EntityDaily owner;

	public float DropTimeout = .5f;

	public virtual void Init(Mimenia.SDK.Entities.EntityBase _base, EntityData _data) {
		owner = _base as EntityDaily;
		// A non-daily entity gets no subscriptions, and OnDestroy then returns early.
		if (owner == null) return;
		owner.OnBeforeCollected += StartRector;
		owner.OnCollected += PlayRecord;
	}

	private void OnDestroy() {
		if (owner == null) return;
		owner.OnBeforeCollected -= StartRector;
		owner.OnCollected -= PlayRecord;
		owner = null;
	}

	void StartRector() {
		Player.Current.Items.EffectDelayBegin();
	}

	void PlayRecord() {
		var stack = Player.Current.Items.EffectDelayEnd();
		foreach(var e in stack.Stack) {
			e.Object = ItemDropPoint;
			e.Type = DisplayType.Drop;
		}
		this.CallTimeout(() => {
			Player.Current.Items.EffectDelayExecute(stack, -1f);
		}, DropTimeout);
	}

}
