/*
 * Drives an Image fill amount from the slider value, remapped between the two fillBorders values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    public class FillSlider : Slider
    {
        [SerializeField]
        private Image fillImage;

        [SerializeField]
        private Vector2 fillBorders;


        public override float Value
        {
            set
            {
                base.Value = value;
                // Mathf.Lerp clamps Value to 0..1; for example, 0.25 with borders (0.2, 0.6) gives
                // 0.3.
                fillImage.fillAmount = Mathf.Lerp(fillBorders.x, fillBorders.y, Value);
            }
        }
    }
}
