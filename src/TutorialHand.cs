/*
 * Loops a pointing-hand animation while enabled. The hand fades in as an open hand, switches to
 * the pointing sprite, and sweeps CurrentTarget through the targets. It then switches back and
 * fades out, and the cycle repeats. The coroutine is started and stopped by name: OnShow restarts
 * it, while OnHide and OnDisable stop it.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class TutorialHand : FloatingElement
{
    private Image img;
    private TweenAlpha tweener;

    protected override void OnEnable()
    {
        base.OnEnable();
        
        img = GetComponent<Image>();

        // The fade component is created once and kept across later enables.
        if(tweener == null)
        {
            tweener = gameObject.AddComponent<TweenAlpha>();
            tweener.from = 0;
            tweener.to = 1;
            tweener.duration = 0.5f;
        }

        OnShow();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        OnHide();
    }

    protected override void OnShow()
    {
        // Stopping before starting ensures at most one Animate runs at a time.
        StopCoroutine("Animate");
        if(gameObject.activeSelf)
            StartCoroutine("Animate");
    }

    protected override void OnHide()
    {
        StopCoroutine("Animate");
    }

    IEnumerator Animate()
    {
        // Hand
        while(true)
        {
            img.sprite = Icons.hand.GetSprite();
            CurrentTarget = 0;
            tweener.PlayForward();

            yield return new WaitForEndOfFrame();
            // Waits as long as the fade component stays enabled.
            while(tweener.enabled) 
                yield return null;

            // Hand pointer
            img.sprite = Icons.handPoint.GetSprite();
            // Sweeps at 1.5 units per second from -0.1 to Count - 0.9. For 3 targets, that runs
            // from -0.1 to 2.1, about 1.47 seconds, with CurrentTarget passing fractional values
            // between targets.
            for(float time = -0.1f; time <= Targets.Count - 0.9f; time += Time.deltaTime * 1.5f)
            {
                CurrentTarget = time;
                yield return null;
            }

            // Hand
            img.sprite = Icons.hand.GetSprite();
            tweener.PlayReverse();
            while(tweener.enabled) yield return null;
        }
    }
}
