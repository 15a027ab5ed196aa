/*
 * Shows a ResourceIndicator value as a plain integer label; Pulse first tints it GoodColor, and
 * StartTween tints it a given color before a final pulse of 0.3.
 */
using UnityEngine;

public class PeopleIndicator : ResourceIndicator
{
    #region Methods
    protected override void SetValue(int value)
    {
        label.text = value.ToString();
    }

    public override void Pulse()
    {
        label.color = GoodColor;

        base.Pulse();
    }

    public override void FinalPulse()
    {
        FinalPulse(0.3f);
    }

    public void StartTween(Color color)
    {
        label.color = color;

        FinalPulse(0.3f);
    }
    #endregion
}
