/*
 * Initializes as a normal entity, then flags itself as temporary.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;

public class EntityTemporary : EntityBase {

	protected override void Init() {
		base.Init();

		IsTemporary = true;
	}
}
