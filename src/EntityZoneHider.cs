/*
 * A map entity whose initialization marks its map object data as not clickable. Suicide destroys
 * the entity only when passed true.
 */
using UnityEngine;

using Mimenia.SDK;
using Sirenix.OdinInspector;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;

[HideEntities]
public class EntityZoneHider : EntityBase {

	protected override void Init() {
		GetData<ComponentMapObjectData>().IsClickableSet(this, false, 5);

		if (ComponentMapObject.GetBounds(this) == null) {
			return;
		}
	}

	private void Suicide(bool _b) {
		if(!_b){return;}

		Destroy();
	}

}
