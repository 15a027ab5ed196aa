using System;
using Mimenia.SDK;
using UnityEngine;

/// <summary>
/// Условие открытия: уровень игрока, с которого значение доступно.
/// </summary>
[Serializable]
public class UnlockableValue
{
	[Tooltip("Уровень, с которого значение открыто")]
	public int Level = 1;

	/// <summary>
	/// Raised when the player reaches Level.
	/// </summary>
	public event Action OnUnlocked;

	private Player player;

	public void Init(Player _player)
	{
		player = _player;
		Player.OnLevelUp += LevelUp;
	}

	public void Unsubscribe()
	{
		Player.OnLevelUp -= LevelUp;
	}

	public bool IsUnlocked()
	{
		return player.level >= Level;
	}

	private void LevelUp(Player _player)
	{
		if (_player == player && _player.level == Level) OnUnlocked.Execute();
	}
}
