/*
 * Shows or hides a node along with the UI, firing its OnHidden listeners on hide and then dropping
 * them.
 */
using System;
using Mimenia.SDK.GUI;
using UnityEngine;

public class BubbleNode : MonoBehaviour 
{
	public event Action OnHidden;

	void Awake()
	{
	    GUIManager.OnUIVisibilityChanged += HideStuff;
	    if (GUIManager.IsUIHidden)
	    {
	        // Matches a UI already hidden before this node woke.
	        HideStuff(false);
	    }
	}

	void OnDestroy()
	{
	    GUIManager.OnUIVisibilityChanged -= HideStuff;
	}

	public void HideStuff(bool _isVisible)
	{
		if (_isVisible == false)
		{
			OnHidden.Execute();
			OnHidden = null;
		}
		gameObject.SetActive(_isVisible);
	}
	
	public void HideStuff()
	{
	    HideStuff(GUIManager.IsUIHidden == false);
	}
}
