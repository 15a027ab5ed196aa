/*
 * Runs an endless back-and-forth tween on the marker's first child while enabled. Each enable
 * replaces any earlier tween component with a new one. Its step callback maps progress through
 * tweenerCurve and interpolates the child's scale and local position between the serialized ends.
 * When one direction finishes, the finish callback plays the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArrow : FloatingElement
{
    private FloatLinearTweener tweener;

    [SerializeField]
    private AnimationCurve tweenerCurve;
    [SerializeField]
    private Vector3 fromScale = new Vector3(0.9f, 1.1f, 1.0f);
    [SerializeField]
    private Vector3 toScale = new Vector3(1.1f, 0.9f, 1.0f);
    [SerializeField]
    private Vector3 fromPosition = new Vector3(0.0f, -20.0f, 0.0f);
    [SerializeField]
    private Vector3 toPosition = new Vector3(0.0f, 20.0f, 0.0f);
    [SerializeField]
    private Color fromColor;
    [SerializeField]
    private Color toColor;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Destroying the old tweener keeps repeated enables from stacking several tween components
        // on the child.
        if(tweener)
            Destroy(tweener);

        SetupTweener();
        tweener.PlayForward();
    }

    void SetupTweener()
    {
        var t = transform.GetChild(0);
        tweener = t.gameObject.AddComponent<FloatLinearTweener>();
        tweener.Set(0, 0, 1, 2, 2,
                    delegate(float value)
                    {
                        // The curve reshapes linear progress before both interpolations, so scale
                        // and position move together.
                        value = tweenerCurve.Evaluate(value);
                        t.localScale = Vector3.Lerp(fromScale, toScale, value);
                        t.localPosition = Vector3.Lerp(fromPosition, toPosition, value);
                    },
                    delegate(bool a)
                    {
                        // Flipping direction on each finish produces the endless ping-pong.
                        if(tweener.direction)
                            tweener.PlayReverse();
                        else
                            tweener.PlayForward();
                    });
    }
}
