using UnityEngine;

/// <summary>
/// Частицы, летящие к цели; живут в пуле "particles".
/// </summary>
public class AttractedParticles : MonoBehaviour
{
	public void Despawn()
	{
		PoolManager.Pools["particles"].Despawn(transform);
	}
}
