/*
 * Scales a bubble group after each frame's camera update to follow camera zoom, and lets callers
 * pick bubbles by subtype or hide the group.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Отвечает за всех баблс объектов тапа
/// </summary>
public class BubbleGroup : MonoBehaviour 
{
    public Bubble[] bubbles;

    private Transform trans;

    public void Hide(float _time = 0)
    {
        Bubbles.Hide(this, _time);
    }

    void Awake()
	{
        trans = transform;
	}

    public List<T> GetBubbles<T>() where T : Bubble
    {
        List<T> result = new List<T>();

        // Walks backward, so the list comes out in reverse array order.
        for (int i = bubbles.Length - 1; i >= 0; i--)
        {
            T bubble = bubbles[i] as T;

            if (bubble != null)
            {
                result.Add(bubble);
            }
        }

        return result;
    }
	
	void LateUpdate()
	{
		UpdateScale(GameCamera.Instance.zoom);
	}
	
	void UpdateScale(float _zoom)
	{
		// Negative zoom clamps to 0, so the scale never drops below 0.8; zoom 0.5 gives 0.8 + 0.7
		// = 1.5.
		_zoom = 0.8f + 1.4f*Mathf.Max(0, _zoom);
		
		var desiredScale = new Vector3(_zoom, _zoom, _zoom);
		
		if (trans.parent != null)
		{
			desiredScale = Vector3.Scale(desiredScale, trans.parent.lossyScale.Sign());
		}
        trans.localScale = desiredScale*GameCamera.Instance.BubbleScale;
	}
}
