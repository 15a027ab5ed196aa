/*
 * Resizes a RectTransform through sizeDelta so that its width follows the slider value, never
 * falling below a tenth of the measured width. The first Value assignment measures the target's
 * rect and anchors. If the size is still zero, a coroutine retries a frame later, and OnDisable
 * stops that retry.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Uses RectTransform.sizeDelta to reach a goal, scaling a target between 10% and 100% of its starting size
    /// </summary>
    public class SizeSlider : Slider
    {
        public RectTransform Image;

        public bool InvertSlider;

        [SerializeField, HideInInspector]
        private bool isInitialized;

        [SerializeField, HideInInspector]
        private float width;

        [SerializeField, HideInInspector]
        private float height;

        [SerializeField, HideInInspector]
        private bool isStretchedX;

        [SerializeField, HideInInspector]
        private bool isStretchedY;

        private Coroutine initTimeoutRoutine;

        private void Init()
        {
            width = Image.rect.width;
            height = Image.rect.height;
            isStretchedX = Image.anchorMin.x != Image.anchorMax.x;
            isStretchedY = Image.anchorMin.y != Image.anchorMax.y;

            if (width > 0 && height > 0)
            {
                isInitialized = true;
                // Reassigning Value runs the setter again, so the size is applied now that
                // measurements exist.
                Value = Value;
            }
            else if (initTimeoutRoutine == null)
            {
                initTimeoutRoutine = StartCoroutine(InitTimeout());
            }
        }

        protected virtual void OnDisable()
        {
            this.StopCoroutine(ref initTimeoutRoutine);
        }

        private IEnumerator InitTimeout()
        {
            yield return null;

            initTimeoutRoutine = null;
            Init();
        }

        public override float Value
        {
            set
            {
                base.Value = value;

                if (!isInitialized)
                {
                    Init();
                }

                

                var progress = InvertSlider  ? 1 - Value : Value;
                
                // With stretched X, sizeDelta is an offset from the anchors: width 200 at progress
                // 0.4 gives -120, floored at -180. Unstretched X gives 80, with a floor of 20.
                Image.sizeDelta = new Vector2(
                    isStretchedX ? Math.Max(width * (progress - 1), -width * 0.9f) : Math.Max(width * progress, width * 0.1f),
                    isStretchedY ? 0 : height);
            }
        }

        private void Reset()
        {
            // Defaults the target to this object's own RectTransform.
            Image = transform as RectTransform;
        }
    }
}
