using UnityEngine;

/// <summary>
/// Подсветка объекта карты: встаёт на объект по его размеру; без _keep гаснет через duration секунд.
/// </summary>
public class SelectionHighlight : MonoBehaviour
{
	public static SelectionHighlight instance;

	[SerializeField]
	private float duration = 1f;

	void Awake()
	{
		instance = this;
	}

	public void ShowHighlight(MapObject _target, bool _keep)
	{
		transform.position = _target.Transform.position;
		transform.localScale = _target.MapSize;
		gameObject.SetActive(true);
		StopAllCoroutines();
		if (!_keep)
			this.CallTimeout(() => gameObject.SetActive(false), duration);
	}
}
