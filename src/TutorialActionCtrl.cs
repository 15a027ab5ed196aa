/*
 * Applies control restrictions tied to the owning stage. It blocks the chosen restrictions, then
 * allows the chosen permissions with the owner's target lists, passing null for a list whose flag
 * is off, and completes immediately.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionCtrl : TutorialAction {

    public const string Name = "Camera/SetRestrictions";
    public const string Description =
      "Устанавливает ограничения на управление, привязанные к данному туториалу. Они автоматически отменяются в конце туториала.";

    /// <summary>
    /// By default everything is blocked and nothing is re-allowed.
    /// </summary>
    public GameCamera.Restrictions Restrictions = GameCamera.Restrictions.Everything, Permissions = 0;

    public bool AllowTargets = true, AllowUITargets = true;

    protected override void Begin() {
        GameCamera.Block(Owner, Restrictions);
        GameCamera.Allow(Owner, Permissions, AllowTargets ? Owner.Targets : null, AllowUITargets ? Owner.UITargets : null);
        Complete();
    }

}
