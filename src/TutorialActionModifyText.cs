/*
 * Writes the localized text into the first UI target that has a Text component. With no such
 * target nothing changes, and the step still completes.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

public class TutorialActionModifyText : TutorialAction {

    public const string Name = "UI/ModifyText";
    
    public StringLocale Text;

    protected override void Begin() {
        Text txt = null;
        // txt is overwritten on each pass, so it ends as the first match or null.
        foreach (var target in UITargets) {
            txt = target.GetComponent<Text>();
            if(txt != null) {
                break;
            }
        }
        if(txt != null) {
            txt.text = Text;
        }
        Complete();
    }

}
