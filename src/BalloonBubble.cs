/*
 * Floats a bubble straight up from its parent's origin at 3 units per second after Reset, showing
 * one of three random sprites.
 */
using System.Collections;
using UnityEngine;

public class BalloonBubble : Bubble
{	
	public SpriteRenderer image;
	public Sprite[] sprite = new Sprite[3];

	private Coroutine moveUp;
	
	IEnumerator MoveUp()
	{
		var trans = transform;
		// Starts at zero on each run, so Reset snaps the bubble back to the origin.
		Vector3 curPos = Vector3.zero;
		while (true)
		{
			curPos.x = 0;
			curPos.z = 0;
			curPos.y += 3*Time.deltaTime;
			
			trans.localPosition = curPos;
			
			yield return null;
		}
	}
	
	public void Reset()
	{
		// Integer Random.Range excludes 3, giving indices 0 to 2.
		image.sprite = sprite[Random.Range(0,3)];
		
		if (moveUp != null) StopCoroutine(moveUp);
		moveUp = StartCoroutine(MoveUp());
	}                                                    
		
	public void StopBaloon()
	{
		if (moveUp != null) StopCoroutine(moveUp);
		Destroy(this);
	}
}
