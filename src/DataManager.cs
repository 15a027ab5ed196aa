using Mimenia.SDK;
using UnityEngine;

/// <summary>
/// Держит базы данных игры; сцена задаёт их в инспекторе, Awake делает их доступными всем.
/// </summary>
public class DataManager : MonoBehaviour
{
	public static ItemDatabase items;
	public static PlayerExperience levelData;

	[SerializeField]
	private ItemDatabase itemDatabase;

	[SerializeField]
	private PlayerExperience experience;

	private void Awake()
	{
		items = itemDatabase;
		levelData = experience;
		tasks = taskDatabase;
	}

	// added for quests
	public static TaskDatabase tasks;

	[SerializeField]
	private TaskDatabase taskDatabase;
}
