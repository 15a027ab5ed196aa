/*
 * Yard animal unit that turns off RVO avoidance and, on start, wanders along the walk target's
 * path or inside its collider area. Tapping pauses it, plays a squash-and-stretch tween and passes
 * the tap to the parent map object.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK;

public class YardUnit: Unit, IClickable {
	public GameObject AutomaticWalkTarget;
	protected Collider cldr;

	public YardUnit() {

	}
	
	protected override void Awake() {
		// Set before base.Awake runs, so it is already false during base initialization.
		UseRVO = false;
		
		base.Awake();
		cldr = GetComponent<Collider>();

		if (appearance == null && appearancePrefab != null) {
			SetupAppearance();
		}
	}
	

	MapObject view;
	
	void Start() {
		view = GetComponentInParent<MapObject>();

		if (AutomaticWalkTarget) {
			var upmono = AutomaticWalkTarget.GetComponent<UnitPathMono>();
			if(upmono != null)
				MoveAround(upmono.Path);
			else {
				var mobj = AutomaticWalkTarget.GetComponent<MapObject>();
				// Prefers the map object's collider, else a BoxCollider on the target; with
				// neither, the unit stays idle.
				var bc = mobj == null ? AutomaticWalkTarget.GetComponent<BoxCollider>() : mobj.Collider;
				if(bc == null) return;
				MoveAroundGlobal( bc.GetPoint(), bc.size.xz() );
			}
		}
	}

	public void OnTap() {
		Pause(2);
		appearance.OnPause();
		// Scale goes normal, squashed (1.1, 0.8, 1.1), stretched (0.95, 1.1, 0.95), normal.
		TweenScaleMulti.Begin(appearance.ScalingNode.gameObject, 0.3f, Vector3.one, new Vector3(Vector3.one.x, Vector3.one.y, Vector3.one.z), new Vector3(Vector3.one.x * 1.1f, Vector3.one.y * .8f, Vector3.one.z * 1.1f), new Vector3(Vector3.one.x * .95f, Vector3.one.y * 1.1f, Vector3.one.z * .95f), Vector3.one);
		if (view != null)
			view.OnTap();
	}

	public void Set(Vector3 yardCenter, float yardWidth, float yardHeight) {
	
	}
	
	
	protected override float GetHalfSize () {
		float size = 0.5f;
		if (View != null)
		{
			size = View.Entity.EntityData.GetValue<float>("size", size);
		}
		// Halves the entity's "size": the default 0.5 gives 0.25.
		return size * 0.5f;
	}

	protected override float GetSpeed()
	{
		float speed = 1;
		if(View!=null)
			speed = View.Entity.EntityData.GetValue("speed", speed);

		// Entity "speed" (default 1) scales the base Speed; 2 doubles it.
		return speed * Speed;
	}

	protected override List<Unit> GetOthers () {
		var yard = (View.Entity as EntityAnimal).Yard;
		var units = new List<Unit>(yard.Units.Count);
		foreach (var item in yard.Units) {
			units.Add(item.unit);
		}
		return units;
	}
}
