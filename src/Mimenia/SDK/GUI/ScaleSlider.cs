/*
 * Shows progress by scaling a RectTransform horizontally to the slider value.
 */
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    public class ScaleSlider : Slider
    {
        public RectTransform fillRect;

        public override float Value
        {
            set
            {
                base.Value = value;
                // Value 0.5 sets the X scale to half.
                fillRect.localScale = fillRect.localScale.SetX(Value);
            }
        }
    }
}
