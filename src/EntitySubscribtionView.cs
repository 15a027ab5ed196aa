/*
 * Drives the raven and perch visuals from the subscription VIP booster. On each booster change the
 * raven is stopped, and once it halts it is posed in one of three ways: on the perch with a
 * looping happy animation, on the perch with a looping sad animation when funds are insufficient,
 * or walking around a child path with RVO avoidance. Init subscribes to the VIP event and applies
 * the current state at once, and OnDestroy unsubscribes.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Pathfinding.RVO;
using System.Collections;
using UnityEngine;

public class EntitySubscribtionView : EntityDailyView {

	[SerializeField]
	private Animator perch;
	
	[SerializeField]
	private Animator raven;

	private UnitPath path;
	private readonly Vector3 activePosition = new Vector3(0f, 147f, 0f);


	public override void Init(EntityBase _base, EntityData _data) {
		base.Init(_base, _data);

		// If the base entity is not an EntitySubscribtion, setup stops here, so no path is cached
		// and no VIP subscription is made.
		owner = _base as EntitySubscribtion;

		if (owner == null) {
			return;
		}

		path = GetComponentInChildren<UnitPathMono>().Path;
		VIP.OnVIPBoosterActiveChanged += OnVIPBoosterActiveChanged;
		// Applies the current booster state right away instead of waiting for the first event.
		OnVIPBoosterActiveChanged(VIP.BoosterType.Subscribtion, VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion));
	}

	private void OnVIPBoosterActiveChanged(VIP.BoosterType _boosterType, bool _active) {

		Unit _unit = raven.GetComponent<Unit>();
		_unit.StopWalking();

		// Ends any running PlayActive or PlaySad loop before a new pose is chosen.
		StopAllCoroutines();

		// A raven still moving after StopWalking gets its pose later, from OnStop, which removes
		// itself from the event when it runs.
		if (_unit.IsMoving) {
			_unit.OnStop += OnStop;
		} else {
			OnStop(_unit);
		}
	}
	
	private void OnStop(Unit _unit) {
		_unit.OnStop -= OnStop;

		RVOController _RVO = raven.GetComponent<RVOController>();

		// The handler's arguments are ignored and the booster and funds state is read again here,
		// since it may have changed while the raven was stopping.
		if (VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion)) {
			if (_RVO != null) {
				_RVO.enabled = false;
			}
			
			perch.Play("on");

			raven.transform.localScale = Vector3.one;
			raven.transform.localPosition = activePosition;
			raven.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

			StartCoroutine(PlayActive());

		} else if (VIP.Instance.UnsufficientFunds) {

			if (_RVO != null) {
				_RVO.enabled = false;
			}

			raven.transform.localPosition = activePosition;
			raven.transform.localScale = Vector3.one;
			raven.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

			perch.Play("not_active");
			StartCoroutine(PlaySad());

		} else {

			if (_RVO != null) {
				_RVO.enabled = true;
			}

			perch.Play("off");

			raven.transform.localPosition = path.GetRandom().Center;
			raven.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

			_unit.MoveAround(path, path.GetRandom());
		}
	}

	private IEnumerator PlayActive() {

		while (VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion)) {

			yield return null;
			raven.Play("on_2");
			yield return null;

			AnimatorStateInfo state = raven.GetCurrentAnimatorStateInfo(0);
			// The state is read one frame after Play so its length belongs to on_2, which is held
			// for five clip lengths before on_1 plays once.
			yield return new WaitForSeconds(state.length * 5f);

			raven.Play("on_1");
			yield return null;
			
			state = raven.GetCurrentAnimatorStateInfo(0);
			yield return new WaitForSeconds(state.length);
		}
	}

	private IEnumerator PlaySad() {

		// The loop ends when funds are no longer insufficient, and a booster change also ends it
		// through StopAllCoroutines.
		while (VIP.Instance.UnsufficientFunds) {

			yield return null;
			
			raven.Play("off_1");
			yield return null;

			AnimatorStateInfo state = raven.GetCurrentAnimatorStateInfo(0);
			yield return new WaitForSeconds(state.length * 5f);
			
			raven.Play("off_2");
			yield return null;
			
			state = raven.GetCurrentAnimatorStateInfo(0);
			yield return new WaitForSeconds(state.length);
		}
	}
	
	private void OnDestroy() {
		VIP.OnVIPBoosterActiveChanged -= OnVIPBoosterActiveChanged;
	}

}
