/*
 * Animates a UI Image's scale and tint on pointer down and up through TweenScale and TweenColor
 * components, which Awake finds or adds, and plays a tap sound on press. Every target scale is the
 * rest scale mScale multiplied by the hover or pressed factor, so a button placed at scale 2 grows
 * to 2.2 on hover rather than 1.1. On release, a color-tween finish callback puts the sprite mode
 * back to Normal, or Grayscale when this component is disabled, and resets the color to white.
 * Without an Image, Awake stops early and the tweeners stay null.
 */
using System;
using UnityEngine;
using Mimenia.SDK.GUI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class EnhancedButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private TweenScale scaleTweener;
    private TweenColor colorTweener;
    private Image image;
    private Image[] images;

    [SerializeField] private Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    [SerializeField] private Vector3 pressed = new Vector3(0.9f, 0.9f, 0.9f);
    [SerializeField] private float duration = 0.1f;

    [SerializeField] private Color hoverColor = new Color(0, 0, 0, 1f);
    [SerializeField] private Color pressedColor = new Color(0.37f, 0.37f, 0.37f, 1f);
    [SerializeField] private string audioClip = "tap";

    /// <summary>
    /// Rest scale that all targets multiply; it is serialized and hidden so the value captured in
    /// the editor survives into play mode.
    /// </summary>
    [SerializeField, HideInInspector] private Vector3 mScale = Vector3.one;

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnPress(true, eventData);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        OnPress(false, eventData);
    }

    void OnValidate()
    {
        mScale = transform.localScale;
    }

    void Awake()
    {
        mScale = transform.localScale;
        image = GetComponent<Image>();
        // With no Image, the tweeners and the images array are never set, so OnDisable skips its
        // reset and OnPress skips all color work.
        if (!image) return;
        scaleTweener = GetComponent<TweenScale>();
        if (!scaleTweener) scaleTweener = gameObject.AddComponent<TweenScale>();
        scaleTweener.duration = duration;
        colorTweener = GetComponent<TweenColor>();
        if (!colorTweener) colorTweener = gameObject.AddComponent<TweenColor>();
        colorTweener.duration = duration;

        images = new[] { GetComponent<Image>() };
    }

    public void UpdateScale()
    {
        // Makes the current scale the hover target with a rest scale of one; for example, a local
        // scale of 1.2 gives hover 1.2 and pressed 1.1.
        mScale = Vector3.one;
        hover = transform.localScale;
        pressed = transform.localScale - new Vector3(0.1f, 0.1f, 0.1f);
    }

    void OnDisable()
    {
        if (scaleTweener)
        {
            scaleTweener.value = mScale;
            scaleTweener.enabled = false;
        }
    }

    void OnPress(bool isPressed, PointerEventData eventData)
    {
        // True while the pointer is still over this object: a release inside goes to the hover
        // scale, and a release outside goes back to rest.
        var go = eventData.hovered.Find(g => g.Equals(gameObject)) != null;

        TweenScale.Begin(gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
            (!go) ? mScale : Vector3.Scale(mScale, hover)).method = UITweener.Method.EaseInOut;

        // White marks the idle state; the image switches to additive mode and black so the tint
        // tween starts from black.
        if (image && image.color == Color.white)
        {
            GUIManager.ToggleSpriteMode(images, GUIManager.SpriteMode.Additive);
            image.color = Color.black;
        }

        if (isPressed && !string.IsNullOrEmpty(audioClip))
            AudioController.Play(audioClip);

        if (image)
            TweenColor.Begin(gameObject, duration, isPressed ? pressedColor : (!go) ? Color.black : hoverColor);

        if (!colorTweener) return;

        // Only the latest release keeps a callback, so a press cancels the pending restore to
        // normal sprite mode and white.
        colorTweener.onFinished.Clear();
        if (!isPressed)
            colorTweener.onFinished.Add(new EventDelegate(() =>
            {
                if (enabled)
                    GUIManager.ToggleSpriteMode(images, GUIManager.SpriteMode.Normal);
                else
                {
                    GUIManager.ToggleSpriteMode(images, GUIManager.SpriteMode.Grayscale);
                }
                image.color = Color.white;
            }));
    }

    public void Pump()
    {
        if (image)
        {
            // Snaps to the pressed size, then grows to the hover size over half a second.
            transform.localScale = Vector3.Scale(mScale, pressed);
            TweenScale.Begin(gameObject, 0.5f, Vector3.Scale(mScale, hover));
        }
    }

    public void OnHover(bool isOver, PointerEventData eventData)
    {
        // Hover is ignored during a press, so it can't override the pressed scale.
        if (eventData.pointerPress != null) return;
        TweenScale.Begin(gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
    }

}
