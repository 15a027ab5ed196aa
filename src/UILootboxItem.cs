/*
 * Loot box item view whose animator can be paused, and whose displayed count steps toward the real
 * count on each hit.
 */
using Mimenia.SDK.Items;
using UnityEngine;


public class UILootboxItem : ItemPrefab {
    private static readonly int AnimHit = Animator.StringToHash("hit");
    public Animator Animations;

    private int visibleCount;

    public void Pause() {
        Animations.speed = 0f;
    }

    public void Unpause() {
        Animations.speed = 1f;
    }

    protected override void OnEnable() {
        base.OnEnable();
        // The shown count restarts at 1 each time the object is enabled.
        visibleCount = 1;
    }

    public void Hit(int _actualCount) {
        Unpause();
        Animations.SetTrigger(AnimHit);
        // Moves 20% of the way toward the actual count and truncates. From 1 toward 50 this gives
        // (int)10.8 = 10, then (int)18.0 = 18.
        visibleCount = (int)Mathf.Lerp(visibleCount, _actualCount, 0.2f);
        CountText.text = visibleCount.ToString();
    }

    public void LastHit(int _actualCount) {
        Unpause();
        Animations.SetTrigger(AnimHit);
        // Sets the exact count instead of stepping toward it.
        visibleCount = _actualCount;
        CountText.text = _actualCount.ToString();
    }
}
