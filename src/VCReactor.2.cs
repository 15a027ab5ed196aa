using UnityEngine;
using Mimenia.SDK;

#pragma warning disable 649

/// <summary>
/// Компонент, реализующий реакцию на обновление версии игры.
/// Проверяет все пакеты версий `Packs` проверяя что `Player.VersionCurrent >= _pack.UpdateTo`
/// и `_player.VersionLoaded < _pack.UpdateTo`, что означает,
/// что при получении последних данных с сервера произошло обновление версии и теперь необходимо
/// выполнить действия, описанные в этом конкретном пакете. Данный компонент создан для того,
/// чтобы изменение игры производится максимально гибко, когда достигая определенных версии - изменялась механика
/// удалялись ненужные компоненты, добавлялись предметы и т.д.
/// </summary>
public abstract class VCReactor<TPack> : MonoBehaviour 
	where TPack : VCPackBase
{
	public TPack[] Packs = new TPack[0];
	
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
		// Runs on every version change, before and regardless of any pack matching.
		OnVersionChanged();

		foreach (TPack pack in Packs)
		{
			// Packs are checked in array order, and several packs can apply in one update.
			if (Player.VersionCurrent >= pack.UpdateTo && _player.VersionLoaded < pack.UpdateTo)
				ApplyPack(_player, pack);
		}
	}
	
	protected virtual void OnVersionChanged()
	{
	}

	protected virtual void ApplyPack(Player _player, TPack _pack)
	{
	}
}
