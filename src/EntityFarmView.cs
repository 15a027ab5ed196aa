/*
 * Drives a farm plot's animator from the plot's job queue: Init subscribes to the queue's produce
 * and drop events and shows the current state straight away. SelectAnimator picks the controller
 * and transform for the item being produced. Refresh maps job progress onto one of three grow
 * clips. Finish and OnCollect play the ready and harvest clips. OnDestroy removes the handlers
 * that Init added.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.Timeline;

public class EntityFarmView : MonoBehaviour, IEntityView
{
	/// <summary>
	/// Per-item presentation: the controller, uniform X/Y scale and local position applied to Anim
	/// when that item is being produced.
	/// </summary>
	[System.Serializable]
	public class JobAnimator
	{
		[Id(typeof(ItemDatabase))]
		public int Item;
		public RuntimeAnimatorController Controller;
		public float scale = 1;
		public Vector3 position = Vector3.zero;
	}

	static int idle = Animator.StringToHash("idle");
	/// <summary>
	/// Grow stage hashes, earliest first; Refresh indexes this array.
	/// </summary>
	static int[] grow = new int[] {
		Animator.StringToHash("grow_1"),
		Animator.StringToHash("grow_2"),
		Animator.StringToHash("grow_3")
	};
	static int ready = Animator.StringToHash("ready");
	static int harvest = Animator.StringToHash("harvest");
	
	
	public JobAnimator[] Animators = new JobAnimator[0];
	public Animator Anim;

    /// <summary>
    /// Last grow index played, or -1 so the next Refresh always plays a clip.
    /// </summary>
    int indexPrevious = -1;
    ComponentJobQueueData targetJob;

	
	public void Init(EntityBase _base, EntityData _data)
	{
		// A view with no base or no job queue stays inert, and OnDestroy then has nothing to
		// unsubscribe.
		targetJob = _base ? _base.GetData<ComponentJobQueueData>() : null;
		if (targetJob == null) return;

		targetJob.OnProduceBegin += SetAnimator;
		targetJob.OnProduceUpdate += Refresh;
		targetJob.OnProduceFinish += Finish;
		targetJob.OnDropClaimed += OnCollect;

        var prod = targetJob.GetCurrentJob();
        var drop = targetJob.GetDrop().First(null);
        
		// A running job takes precedence over an unclaimed drop, which shows the ready clip; with
		// neither, the plot idles.
		if (prod != null)
		{
            SelectAnimator(prod);
			Refresh(targetJob, prod);
		}
		else if (drop != null)
		{
            SelectAnimator(drop);
			Finish(targetJob, null);
		}
        else
        {
			Anim.Play(idle);
        }
	}

	void OnDestroy()
	{
		if (targetJob == null) return;

		targetJob.OnProduceBegin -= SetAnimator;
		targetJob.OnProduceUpdate -= Refresh;
		targetJob.OnProduceFinish -= Finish;
		targetJob.OnDropClaimed -= OnCollect;
        // Clearing the reference makes a repeated OnDestroy return early.
        targetJob = null;
	}

	void SelectAnimator(EntityProduction _prod)
	{
		// Reset so the first Refresh after switching controllers replays a grow clip even if the
		// stage index is unchanged.
		indexPrevious = -1;
		RuntimeAnimatorController controller = null;

		// Scanning from the end and breaking on a match means the last entry for an item wins when
		// items are duplicated; with no match, Anim gets a null controller and keeps its old
		// transform.
		for (int i = Animators.Length - 1; i >= 0; i--)
		{
			if (Animators[i].Item == _prod.ID)
			{
				controller = Animators[i].Controller;

				Anim.transform.localScale = new Vector3(Animators[i].scale, Animators[i].scale, 1);
				Anim.transform.localPosition = Animators[i].position;
				break;
			}
		}
		Anim.runtimeAnimatorController = controller;

		if (controller == null)
		{
			Debug.LogError("No controller found for item " + _prod.AsItem);
		}
	}

	void SetAnimator(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
	{
        SelectAnimator(_entityJob);
        Refresh(_componentJobQueueData, _entityJob);
	}

	void Refresh(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
	    // Higher Timer gives an earlier stage: with Length 30, Timer 30 gives 2 - (int)2.9 = 0
	    // (grow_1), Timer 15 gives 2 - 1 = 1, and Timer 1 gives 2 - 0 = 2 (grow_3); the clamp
	    // keeps the index within 0..2.
	    int mult = Mathf.Clamp(2 - (int)(3f * (_entityJob.Timer - 1) / (_entityJob.Length)), 0, grow.Length - 1);
			
		// Skipping repeats stops each update from restarting the same clip.
		if (mult == indexPrevious) return;

		indexPrevious = mult;
		Anim.Play(grow[mult]);
	}

	void Finish(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
	{
		Anim.Play(ready);
	}

	void OnCollect(ComponentJobQueueData _componentJobQueueData, EntityDrop _entityDrop)
	{
		Anim.Play(harvest);
	}
}
