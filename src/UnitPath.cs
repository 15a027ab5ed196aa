using System;
using UnityEngine;

/// <summary>
/// Путь юнита: позиции (UnitPathPosition) - дети Root, между которыми юнит бродит.
/// </summary>
[Serializable]
public class UnitPath
{
	[Tooltip("Объект, дети которого - позиции пути")]
	public Transform Root;

	[NonSerialized]
	public UnitPathPosition[] Positions = new UnitPathPosition[0];

	/// <summary>
	/// Finds the positions under Root.
	/// </summary>
	public void Init()
	{
		if (Root != null) Positions = Root.GetComponentsInChildren<UnitPathPosition>(true);
	}

	public bool IsEmtpy()
	{
		return Positions.Length == 0;
	}

	public UnitPathPosition GetRandom()
	{
		return Positions.GetRandom();
	}
}
