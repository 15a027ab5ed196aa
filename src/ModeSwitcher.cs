using UnityEngine;

/// <summary>
/// Shows the child object of the current mode and hides the other children: mode 1 shows the
/// second child.
/// </summary>
public class ModeSwitcher : MonoBehaviour
{
	[SerializeField]
	private int mode;

	public int Mode
	{
		get { return mode; }
		set
		{
			mode = value;
			Apply();
		}
	}

	/// <summary>
	/// Switches to the child with the given name; an unknown name hides every child.
	/// </summary>
	public void SetMode(string _name)
	{
		var index = -1;
		for (var i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name == _name)
			{
				index = i;
			}
		}
		Mode = index;
	}

	private void Awake()
	{
		Apply();
	}

	private void Apply()
	{
		for (var i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i == mode);
		}
	}
}
