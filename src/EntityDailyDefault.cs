/*
 * Daily-bonus entity that opens the UIDailyBonus window on its first selection and selects itself
 * 2.5 seconds after its view enables, but only if it is unlocked and not yet collected. The ready
 * and collected states switch the animator's isReady flag.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class EntityDailyDefault : EntityDaily {
	protected override void Init() {
		base.Init();

		map.OnSelectFirst += OnSelectFirst;
	}

	/// <summary>
	/// Opens the statue's daily window, consuming the selection.
	/// </summary>
	private bool OnSelectFirst(bool _b) {
		WindowBase.Open<UIDailyBonus>(this);
		return true;
	}

	protected override void OnViewEnable() {
		base.OnViewEnable();

		if (IsUnlocked && !IsCollected) {
			GUIManager.Instance.CallTimeout(() => {
				GUIManager.Instance.CallInQueue(map.OnObjectSelect, false, false, false);
			}, 2.5f);
		}
	}

	protected override void ShowReady() {
		base.ShowReady();
		if (repairModes != null) {
			repairModes.Mode = 1;
		}

		if (anim != null) {
			anim.SetBool("isReady", true);
		}
	}

	protected override void ShowCollected() {
		base.ShowCollected();
		if (anim != null) {
			anim.SetBool("isReady", false);
		}
	}

}
