/*
 * Fills the bar as the value drops toward zero and shows it as clock text.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.Tools;

public class UITimeSlider : UIValueSlider
{
    protected override void SetValue(int _value)
    {
        Slider.Value = (float)(maxValue - _value) / (float)maxValue;
        Count.text = Clocks.SecToTime(_value);
    }
}
