/*
 * A bonus that carries an icon, a localized name and an info text.
 */
using static Mimenia.SDK.VIP;
using UnityEngine;

public class BonusAbility : Bonus
{
    public Sprite Icon;
    public StringLocale Name;
    public StringLocale InfoText;
    public override string Description { get; }
}
