/*
 * Runs a quest through a fixed sequence of mobs, with only one mob from MobQueue present at a
 * time. Each mob is spawned at Position and given a quest. OnStart spawns the mob at index
 * Progress, and OnQuestBegin listens for global NPC quest completions. Each completion despawns
 * the current mob, advances Progress and spawns the next one. Progress is saved under "p", so a
 * reload resumes at the same mob, and reaching MobQueue.Length completes the quest.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using UnityEngine;

using Language = Mimenia.SDK.Language;

public class QuestFeedMobsQueue : QuestLogic
{
	public const string Name = "Quests/CompleteTasksQueue";
	[Tooltip("Список мобов")]
	public EntityData[] MobQueue;
	[VectorPositioner]
	public Vector3 Position;
	[Tooltip("Уничтожить моба после выполнения квеста")]
	[SerializeField]
	private bool destroyAfterComplete;
	private int Progress;

	private TaskData taskGenerator
	{
		get { return TaskDatabase.instance[(int)TaskType.InstaFeed]; }
	}

	public override QuestActions.Objective GetObjectivesInfo()
	{
		return new QuestActions.Objective(this,
			Language.Get("QuestCompleteTasks", "TaskData" + (int)TaskType.InstaFeed),
			taskGenerator.icon,
			Progress,
			MobQueue.Length);
	}

	/// <summary>
	/// Focuses the camera on the first queued mob that currently exists, which is the one now in
	/// play.
	/// </summary>
	public override void Show()
	{
		foreach (var _mob in MobQueue)
		{
			var _entity = Player.Current.Entities.GetEntity(_mob);
			if (_entity)
			{
				ShowObject(_entity, false);
				return;
			}
		}
	}

	protected override void OnQuestBegin()
	{
		if (Progress >= MobQueue.Length)
		{
			Complete();
			return;
		}
		EntityNPC.OnGlobalQuestComplete += Refresh;
	}

	protected override void OnEnd()
	{
		EntityNPC.OnGlobalQuestComplete -= Refresh;

	}

	private void OnDestroy()
	{
		EntityNPC.OnGlobalQuestComplete -= Refresh;
	}

	/// <summary>
	/// Fires for any NPC's quest result, not only the spawned mob's; results that are not complete
	/// are ignored.
	/// </summary>
	private void Refresh(EntityNPC entityNPC, QuestInfo _questInfo, bool _isComplete)
	{
		if (!_isComplete)
		{
			return;
		}

		// MobQueue[Progress] is the mob currently out, so it is removed before the index moves on.
		var _mobToDespawn = Player.Current.Entities.GetEntity(MobQueue[Progress]);
		_mobToDespawn.Destroy(false, true);

		Progress++;
		onProgressUpdate.Execute();

		// Example: with three mobs, the third completion raises Progress to 3, and the quest
		// completes without spawning another mob.
		if (Progress >= MobQueue.Length)
		{
			Complete();
			return;
		}

		var _mob = EntityBase.Create(MobQueue[Progress], Position) as EntityCitizen;

		if (!_mob)
		{
			return;
		}

		_mob.ViewObjectCreate();

		_mob.GiveQuest();
	}

	/// <summary>
	/// Spawns the current mob, the first one or the one the progress restored from a save points at.
	/// </summary>
	protected override void OnStart()
	{
		if (Progress >= MobQueue.Length)
		{
			Complete();
			return;
		}

		var _mob = EntityBase.Create(MobQueue[Progress], Position) as EntityCitizen;

		if (!_mob)
		{
			return;
		}

		_mob.ViewObjectCreate();

		_mob.GiveQuest();
	}

	public override JsonObject Serialize()
	{
		var _dict = base.Serialize();
		_dict["p"] = Progress;
		return _dict;
	}

	public override void Deserialize(JsonObject _data)
	{
		base.Deserialize(_data);
		Progress = JSONHelper.Get(_data, "p", 0);
	}
}
