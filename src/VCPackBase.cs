using System;
using Mimenia.SDK;

#pragma warning disable 649

/// <summary>
/// Пакет обновлений, реализует пакт TargetVersion - этот пакет сработает если TargetVersion был достигнут во
/// время получения данных с сервера.
/// </summary>
[Serializable]
public class VCPackBase
{
	/// <summary>
	/// The pack applies when a data update crosses this version.
	/// </summary>
	public GameVersion UpdateTo;
}
