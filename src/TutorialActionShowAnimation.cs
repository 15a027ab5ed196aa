/*
 * Tutorial action that opens the training animation window, lets the camera accept interaction
 * only with that window's OK button, and completes when the window closes. End reverses both
 * steps, so Begin and End must run as a pair.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;


public class TutorialActionShowAnimation : TutorialAction {
    /// <summary>
    ///     Название действия
    /// </summary>
    public const string Name = "Windows/ShowAnimation";

    /// <summary>
    ///     Описание действия
    /// </summary>
    public const string Description = "Открывает окно с анимацией.";

    [Tooltip("Если ложь - анимацию нельзя пропустить пока она не просмотрена хотя бы 1 раз")]
    public bool CanSkip;

    [Tooltip("Тип анимации")]
    public TraningAnimationEnum typeAnim = TraningAnimationEnum.sowFields;

    protected override void Begin() {
        UITraningAnimation _window = Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UITraningAnimation>();
        GameCamera.Allow(this, GameCamera.Restrictions.None, null, _window.OkButton.gameObject);
        _window.PlayAnim(typeAnim, CanSkip);
        // End removes this handler, so a later close of the same shared window does not complete
        // this action again.
        _window.OnThisClosed += Complete;
    }

    protected override void End() {
        UITraningAnimation _window = Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UITraningAnimation>();
        _window.OnThisClosed -= Complete;
        // Lifts the camera allowance that Begin registered under this action as key.
        GameCamera.Disallow(this);
    }
}
