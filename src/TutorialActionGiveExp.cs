/*
 * Grants experience computed by GiveType through the player's item store, under the tutorial tag
 * and without checks. A non-positive amount finishes the step at once; otherwise it finishes now
 * or, with WaitForAnim, when the experience slider's animation ends.
 */
using Mimenia.SDK;
using System;
using System.Linq;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Items;
using Object = UnityEngine.Object;

public class TutorialActionGiveExp : TutorialAction {

    public const string Name = "Player/GiveEXP";

    public enum Type {
        ExactValue,
        ToLevel,
        ToNextLevel,
        ToPercentage,
        ToExactValue,
    }

    public Type GiveType = Type.ToNextLevel;

    /// <summary>
    /// Level is read only by ToLevel. GiveExp is the amount for ExactValue, a percentage for
    /// ToPercentage and a total for ToExactValue.
    /// </summary>
    public int GiveExp, Level = -1;

    public bool WaitForAnim = true;

    protected override void Begin() {
        var targetCout = 0;
        switch (GiveType) {
            case Type.ToLevel:
                targetCout = _PlayerExperience.ExpNeedToLevel(Player.Current, Level);
                break;
            case Type.ToNextLevel:
                targetCout = _PlayerExperience.ExpNeedToLevel(Player.Current);
                break;
            case Type.ToPercentage:
                // Example: if ExpNeedToLevel gives 300 and the player holds 200, a GiveExp of 50
                // yields round(500 × 0.5) − 200 = 50.
                targetCout = Mathf.RoundToInt((_PlayerExperience.ExpNeedToLevel(Player.Current) + (int)Player.Current.Items.Experience.Count) * (GiveExp / 100f)) - (int)Player.Current.Items.Experience.Count;
                break;
            case Type.ToExactValue:
                targetCout = GiveExp - (int) Player.Current.Items.Experience.Count;
                break;
            default:
                targetCout += GiveExp;
                break;
        }

        if(targetCout > 0) {  
            Player.Current.Items.AddItem(ItemDatabase.instance.expId, targetCout, null, StatisticTag.TUTORIAL, ProcessMethod.NoCheck);
        }else {
            Complete();
            return;
        }
        if (WaitForAnim) {
            UIExpSlider.OnAnimationEnd += Complete;
        } else {
            Complete();
        }
    }

    /// <summary>
    /// Unsubscribing is harmless even when Begin returned before subscribing.
    /// </summary>
    protected override void End() {
        if (WaitForAnim) {
            UIExpSlider.OnAnimationEnd -= Complete;
        }
    }
}
