/*
 * Extends the item prefab with a check mark that appears when the owned count reaches the needed
 * count. Awake gathers the child tweeners and sets them to linear easing. The count-based Init can
 * hold an optional animator until a delay passes, and ShowMark replays each tweener after that
 * same delay, skipping the icon scale tweener. The text-based Init keeps the mark hidden.
 */
using UnityEngine;

public class MarkedItemPrefab : ItemPrefab {
    [SerializeField]
    [Tooltip("Галочка достаточности ресурсов")]
    protected GameObject Mark;
    [SerializeField]
    [Tooltip("Опциональный аниматор")]
    protected Animator Anims;

    private UITweener[] tweeners;

    protected override void Awake() {
        base.Awake();
        // Passing true also collects tweeners on inactive children, such as those under the hidden
        // Mark.
        tweeners = GetComponentsInChildren<UITweener>(true);
        foreach (var t in tweeners) {
            t.method = UITweener.Method.Linear;
        }
    }

    public override void Init(DatabaseEntry _entry, Color _color, string _text, bool _isActive = true) {
        base.Init(_entry, _color, _text, _isActive);
        Mark.SetActive(false);
    }

    public override void Init(DatabaseEntry _entryData, int _needed, int _owned, bool _isActive = true) {
        // Forwards with a zero delay, so the mark and animations start at once.
        Init(_entryData, _needed, _owned, 0f, _isActive);
    }

    public void Init(DatabaseEntry _entryData, int _needed, int _owned, float _delay, bool _isActive = true) {
        base.Init(_entryData, _needed, _owned, _isActive);

        if (Anims != null) {
            // Speed 0 freezes the animator. PlayAnim is handed to CallTimeout with the delay and
            // sets the speed back to 1.
            Anims.speed = 0f;
            this.CallTimeout(PlayAnim, _delay);
        }

        // Equal counts also show the mark; for example, needed 3 and owned 3.
        if (_owned >= _needed) {
            ShowMark(_delay);
        }
    }

    protected void ShowMark(float _delay) {
        Mark.SetActive(true);

        if (tweeners != null) {
            foreach (var t in tweeners) {
                // Do not play icon scale animation for marked prefab
                if (t == iconScaleTweener) {
                    continue;
                }

                t.delay = _delay;
                t.ResetToBeginning();
                t.PlayForward();
            }
        }
    }

    private void PlayAnim() {
        Anims.speed = 1f;
    }
}
