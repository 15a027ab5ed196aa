/*
 * A daily-bonus entity tied to the subscription VIP booster. Selecting it opens the daily bonus
 * window when the booster is unlocked, and the subscribe window otherwise. Without the booster,
 * its ready state is shown as collected.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;

public class EntitySubscribtion : EntityDaily {

	[SerializeField]
	private int subscribtionLevel;

	public int SubscribtionLevel {
		get {
			return subscribtionLevel;
		}
	}

	/// <summary>
	/// True once Player.level reaches subscribtionLevel; for example, level 5 with
	/// subscribtionLevel 5 is active.
	/// </summary>
	public bool IsActive {
		get {
			return Player.level >= subscribtionLevel;
		}
	}

	protected override void Init() {
		base.Init();

		map.OnSelectFirst += OnSelectFirst;
	}

	private bool OnSelectFirst(bool _b) {
		if (VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion)) {
			WindowBase.Open<UIDailyBonus>(this);
		} else {
			WindowBase.Open<UISubscribe>(this);
		}

		return true;
	}

	protected override void OnViewEnable() {
		base.OnViewEnable();

		if (IsUnlocked && !IsCollected && VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion)) {
			GUIManager.Instance.CallTimeout(() => {
				GUIManager.Instance.CallInQueue(map.OnObjectSelect);
			}, 2f);
		}
	}

	protected override void ShowReady() {
		if (VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion)) {
			base.ShowReady();
		} else {
			ShowCollected();
		}
	}
}
