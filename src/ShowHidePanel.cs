/*
 * Fades an Image's alpha in and out with a FloatLinearTweener whose applied values are written
 * into the color's alpha. The alpha at Awake becomes the visible target, and an image that starts
 * disabled starts transparent. Each show or hide tweens from the current value, so reversing
 * mid-fade continues without a jump. Hiding disables the image once the fade ends and raises
 * OnHidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShowHidePanel : MonoBehaviour
{
    public Image Image;
    public FloatLinearTweener Alpha;

    private float visibleAlpha;

    private void Awake()
    {
        visibleAlpha = Image.color.a;
        if (!Image.enabled)
        {
            var color = Image.color;
            color.a = 0f;
            Image.color = color;
        }

        Alpha.from = Image.color.a;
        Alpha.onApplyValue += _value =>
        {
            var color = Image.color;
            color.a = _value;
            Image.color = color;
        };
    }

    public void SetVisible(bool _isVisible, float _speed = 1f)
    {
        if (_isVisible)
            DoShow(_speed);
        else
            DoHide(_speed);
    }

    public void DoShow(float _speed = 1f)
    {
        Image.enabled = true;
        Alpha.from = Alpha.value;
        Alpha.to = visibleAlpha;
        // Dropping the finish callback stops an interrupted hide from disabling the image after it
        // is shown again.
        Alpha.onFinished = null;
        Alpha.forwardSpeed = _speed;
        Alpha.reverseSpeed = _speed;
        Alpha.ResetToBeginning();
        Alpha.PlayForward();
    }

    public void DoHide(float _speed = 1f)
    {
        // The image stays enabled during the fade so the fade-out is visible.
        Image.enabled = true;
        Alpha.from = Alpha.value;
        Alpha.to = 0f;
        Alpha.forwardSpeed = _speed;
        Alpha.reverseSpeed = _speed;
        Alpha.onFinished = _direction =>
        {
            Image.enabled = false;
            OnHidden.Execute();
        };
        Alpha.ResetToBeginning();
        Alpha.PlayForward();
    }

    private void Reset()
    {
        Image = GetComponent<Image>() ?? gameObject.AddComponent<Image>();
        Alpha = GetComponent<FloatLinearTweener>() ?? gameObject.AddComponent<FloatLinearTweener>();
    }

    #region Events

    public event Action OnHidden;

    #endregion
}
