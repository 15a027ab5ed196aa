using System;

/// <summary>
/// Промежуток чисел от Min до Max.
/// </summary>
[Serializable]
public struct FloatPair
{
	public float Min;
	public float Max;

	public FloatPair(float _min, float _max)
	{
		Min = _min;
		Max = _max;
	}

	public float GetRandom()
	{
		return UnityEngine.Random.Range(Min, Max);
	}
}
