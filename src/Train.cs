/*
 * Drives a train vehicle and the chain of carriages behind it, one carriage per request of its
 * EntityExportParts owner once the owner is repaired. Init hooks the owner's events, and OnDestroy
 * unhooks the same five. SetCarriageCount creates carriages lazily, then shows or hides them
 * either at once or one by one with a puff. While moving, the first carriage sits at
 * CarriageFollowPoint and each later one is pulled toward the one before it. Reward effects are
 * buffered between StartRecord and EndRecord, then replayed on the matching carriage after a
 * staggered delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using static PlayerItems;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;

public class Train : Vehicle
{
	[Header("Carriages")]
	public Transform CarriageParent;
	public Carriage[] Carriages = new Carriage[0];
	public Carriage defaultCarriage;
	public Transform CarriageFollowPoint;

	[SerializeField]
	private Vector3 carriageSpacing = new Vector3(1f, 0f, 0f);
	[SerializeField]
	private Animator anim;
	[SerializeField]
	private float animatorSpeedPerUnit;
	private float spacingLength;

	private Coroutine setCountRoutine;

	/// <summary>
	/// This is null when the base owner is not an EntityExportParts.
	/// </summary>
	public new EntityExportParts Owner {
		get { return base.Owner as EntityExportParts; }
	}

	protected override void Awake()
	{
		base.Awake();

		// OnMove compares carriage gaps against this length. For example, a spacing of (1,0,0)
		// gives 1.
		this.spacingLength = carriageSpacing.magnitude;
		this.SetCarriageCount(0, false);
	}

	public override void Init(EntityBase _base, EntityData _data)
	{
		base.Init(_base, _data);

		var entityExportParts = _base as EntityExportParts;
		if (entityExportParts == null)
			return;

		entityExportParts.OnGenerate += this.InitCarriages;
		entityExportParts.OnRequestComplete += this.LoadCarriage;
		entityExportParts.OnRewardTaken += this.TaskRewards;
		entityExportParts.OnBeforeRewardPartTaken += this.StartRecord;
		entityExportParts.OnRewardPartTaken += this.EndRecord;
	}

	protected override void OnDestroy()
	{
		// The owner is captured before base.OnDestroy runs, so the handlers that Init attached can
		// be removed afterward.
		var entityExportParts = this.Owner;

		base.OnDestroy();

		if (entityExportParts == null)
			return;

		entityExportParts.OnGenerate -= this.InitCarriages;
		entityExportParts.OnRequestComplete -= this.LoadCarriage;
		entityExportParts.OnRewardTaken -= this.TaskRewards;
		entityExportParts.OnBeforeRewardPartTaken -= this.StartRecord;
		entityExportParts.OnRewardPartTaken -= this.EndRecord;
	}

	protected override void OnPathBegin(Vehicle.PathData _data)
	{
		transform.position = _data.GetAtPos(0f);
		this.InitCarriages();
		ResetCarriagePositions();

		if (anim != null)
		{
			anim.SetBool("IsMoving", true);
		}
	}

	protected override void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation)
	{
		Vector3 cameraRight = GameCamera.Instance.transform.right;

		Vector3 positionDelta = _positionCurrent - _positionPrevious;
		// Speed is distance per second divided by animatorSpeedPerUnit. For example, 0.5 per frame
		// at a delta time of 0.02 is 25, and with 10 per unit that gives 2.5, clamped to 0..3.
		float unit = Mathf.Clamp( positionDelta.magnitude / Time.deltaTime / animatorSpeedPerUnit, 0f, 3f );
		if (anim != null)
			anim.SetFloat(Hash.idSpeed, unit);

		base.OnMove(_trans, _positionPrevious, _positionCurrent, _nodeRotation);

		for (int i = 0; i < Carriages.Length; i++)
		{
			var carriage = Carriages[i];
			foreach (var anim in carriage.Animators)
			{
				if (anim.isInitialized)
					anim.SetFloat(Hash.idSpeed, unit);
			}

			var trans = carriage.transform;
			if (!trans.gameObject.activeSelf)
				continue;

			// A later carriage moves only when it is farther than spacingLength from its
			// predecessor, and then only by the excess. At 1.4 with spacing 1 it moves 0.4 closer,
			// and it is never pushed back when nearer.
			if (i > 0)
			{
				Vector3 distance = Carriages[i - 1].transform.position - trans.position;
				float l = distance.magnitude;

				if (l > spacingLength)
				{
					trans.Translate((distance / l) * (l - spacingLength), Space.World);
					var carriageAnimatorTrans = carriage.Animators[0].transform;
					// The sprite's X scale takes the opposite sign of the dot product of the
					// camera's right with the direction of travel, which mirrors the sprite to
					// match that direction.
					carriageAnimatorTrans.localScale = carriageAnimatorTrans.localScale.SetX(Mathf.Abs(carriageAnimatorTrans.localScale.x) * -Mathf.Sign(Vector3.Dot(cameraRight, distance)));
				}
			}
			else
			{
				// The first carriage is snapped to the follow point every frame instead of being
				// pulled.
				trans.position = CarriageFollowPoint.position;
				var carriageAnimatorTrans = carriage.Animators[0].transform;
				carriageAnimatorTrans.localScale = carriageAnimatorTrans.localScale.SetX(Mathf.Abs(carriageAnimatorTrans.localScale.x) * -Mathf.Sign(Vector3.Dot(cameraRight, positionDelta)));
			}
		}
	}

	protected override void OnAway()
	{
		SetCarriageCount(0, true);

		if (anim != null)
		{
			anim.SetBool("IsMoving", false);
		}
	}

	protected override void OnReturn()
	{
		this.InitCarriages();
		if (anim != null)
		{
			anim.SetBool("IsMoving", false);
		}

		base.OnReturn();
	}

	void LoadCarriage(QuestInfo _request, EffectStack _stack)
	{
		Player.Current.Items.EffectDelayExecute(_stack, -1f);

		// Only the carriage whose task equals the completed request is loaded; if none matches,
		// nothing is loaded.
		var carriage = Array.Find(Carriages, _i => _i.MyTask == _request);
		if (carriage != null)
			carriage.Load();
	}

	private void StartRecord(int _i)
	{
		this.Owner.Player.Items.EffectDelayBegin();
	}
	private void EndRecord(int _i)
	{
		// The reward part index chooses which carriage's present animator the buffered effects are
		// shown on.
		var targetObject = this.Carriages.GetClamped(_i).PresentAnimator.gameObject;

		var stacks = this.Owner.Player.Items.EffectDelayEnd();
		foreach (var st in stacks)
		{
			st.Object = targetObject;
			st.Type = st.Data.Category > EffectCategory.NONE ? DisplayType.COUNTER_INDICATOR : DisplayType.TEXT_SPRITE;
		}
		// Replay is staggered by part, for example part 2 after 1.2 seconds.
		this.CallTimeout(() =>
		{
			this.Owner.Player.Items.EffectDelayExecute(stacks);
		}, 1 + _i * 0.1f);
	}

	private void TaskRewards()
	{
		for (int i = this.Carriages.Length - 1; i >= 0; i--)
		{
			var carriage = this.Carriages[i];
			// Inactive carriages are skipped, and the delay grows with index, so carriage 0 is
			// rewarded first.
			if (carriage.gameObject.activeSelf)
				carriage.CallTimeout(carriage.TakeReward, i * 0.1f);
		}
	}

	public void InitCarriages()
	{
		this.InitCarriages(true);
	}
	public void InitCarriages(bool _animated)
	{
		// An unrepaired owner shows no carriages.
		if (this.Owner.IsRepaired == false)
		{
			this.SetCarriageCount(0, false);
			return;
		}
		this.SetCarriageCount(this.Owner.Requests.Length, _animated);
	}

	void SetCarriageCount(int _count, bool _animated = true)
	{
		// The array only grows. Surplus carriages are kept and just hidden.
		if (this.Carriages.Length < _count)
		{
			Array.Resize(ref this.Carriages, _count);

			var reactors = Reactors.ToList();
			Vector3? lastCarriagePosition = null;

			for (int i = 0; i < _count; i++)
			{
				var carriage = this.Carriages[i];
				if (carriage == null)
				{
					// Each new carriage starts inactive and one spacing behind the previous
					// carriage. Its colliders and move reactors are added to the vehicle's lists.
					carriage = Instantiate(this.defaultCarriage);
					carriage.gameObject.SetActive(false);
					carriage.Owner = this;

					Transform trans = carriage.transform;
					trans.SetParent(this.CarriageParent, true);

					if (lastCarriagePosition != null)
						trans.position = lastCarriagePosition.Value + this.carriageSpacing;
					else
						trans.position = this.CarriageFollowPoint.position;
					
					trans.localScale = this.defaultCarriage.transform.localScale;
					this.Colliders.AddRange(carriage.GetComponentsInChildren<Collider>());

					this.Carriages[i] = carriage;
					reactors.AddRange(carriage.GetComponentsInChildren<IVehicleMoveReactor>(true));
				}

				lastCarriagePosition = carriage.transform.position;
				carriage.Index = i;
				carriage.Owner = this;
			}

			Reactors = reactors.ToArray();
		}

		// A running smooth change is stopped so that two routines never toggle carriages at once.
		if (setCountRoutine != null)
			StopCoroutine(setCountRoutine);

		if (_animated == false)
		{
			for (int i = Carriages.Length - 1; i >= 0; i--)
			{
				EnableCarriage(i, i < _count);
			}
		}
		else
		{
			setCountRoutine = StartCoroutine(SetCarriageCountSmooth(_count));
		}
	}
	void ResetCarriagePositions()
	{
		Vector3? lastCarriagePosition = null;
		for (int i = 0; i < Carriages.Length; i++)
		{
			var t = Carriages[i].transform;

			if (lastCarriagePosition != null)
				t.position = lastCarriagePosition.Value + this.carriageSpacing;
			else
				t.position = this.CarriageFollowPoint.position;
			
			lastCarriagePosition = t.position;
		}
	}

	IEnumerator SetCarriageCountSmooth(int _count)
	{
		// The 0.33 second pause follows only carriages whose active state actually changed.
		for (int i = 0; i < Carriages.Length; i++)
		{
			bool isActive = i < _count;
			bool isChanged = this.EnableCarriage(i, isActive, true);

			if (isChanged)
				yield return new WaitForSeconds(0.33f);
		}

		setCountRoutine = null;
		yield return null;
	}

	bool EnableCarriage(int _index, bool _isEnabled, bool _playPuff = false)
	{
		var carriage = this.Carriages[_index];
		// The change is measured before SetActive, so the caller learns whether the call did
		// anything.
		bool isChanged = carriage.gameObject.activeSelf != _isEnabled;
		carriage.gameObject.SetActive(_isEnabled);

		if (_isEnabled)
		{
			if (isChanged)
			{
				// A carriage that was just shown is placed one spacing after its predecessor, or
				// at the parent's origin if it is first.
				if (_index > 0)
					carriage.transform.position = this.Carriages[_index - 1].transform.position + this.carriageSpacing;
				else
					carriage.transform.localPosition = Vector3.zero;
			}

			// A vehicle that is not Available is treated as moving.
			if (this.Available == false)
				carriage.Moving();
			else
				carriage.Idle();
		}

		if (isChanged && _playPuff)
			ClickerObjectBase.PlayPuff(carriage.transform.position, "Puff");

		return isChanged;
	}
}
