using UnityEngine;
using Mimenia.SDK;

#pragma warning disable 649

/// <summary>
/// Компонент, реализующий реакцию на обновление версии игры, без указания пакетов.
/// Проверяет что версия `TargetVersion` была достигнута в ходе обновления данных.
/// Вызывает OnVersionChanged.
/// </summary>
public abstract class VCReactor : MonoBehaviour
{
	public GameVersion TargetVersion;

	protected virtual void OnEnable()
	{
		Player.OnVersionChanged += CallVersionChanged;
	}

	protected virtual void OnDisable()
	{
		Player.OnVersionChanged -= CallVersionChanged;
	}

	private void CallVersionChanged(Player _player, GameVersion _gameVersion)
	{
		// Fires once for an update that crosses TargetVersion: the loaded version is below it and
		// the current version has reached it.
		if(_gameVersion < TargetVersion && GameVersion.Current >= TargetVersion)
			OnVersionChanged(_player);
	}

	/// <summary>
	/// Вызывается единожды, когда в процессе обновления данных была
	/// пройдена версия TargetVersion.
	/// </summary>
	protected virtual void OnVersionChanged(Player _player)
	{

	}

	/// <summary>
	/// Требует указания TargetVersion.
	/// </summary>
	protected virtual void Reset()
	{
		// Defaults to the current version, so a new reactor targets the build it was added in.
		TargetVersion = GameVersion.Current;
	}
}
