/*
 * Splits a row between a filled part and an empty part by setting their flexible widths from the
 * slider value.
 */
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    public class PartedSlider : Slider
    {
        private const float Multiplier = 10000f;

        [SerializeField]
        private LayoutElement fillPart;

        [SerializeField]
        private LayoutElement emptyPart;

        public override float Value
        {
            set
            {
                base.Value = value;
                // Value 0.3 gives weights 3000 and 7000, a 30/70 split of the free width.
                fillPart.flexibleWidth = Value * Multiplier;
                emptyPart.flexibleWidth = (1 - Value) * Multiplier;
            }
        }
    }
}
