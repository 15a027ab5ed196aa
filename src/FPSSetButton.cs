/*
 * Radio-style frame-rate picker: enabled buttons share a static list, and a click writes this
 * button's TargetFPS to GameCamera.Instance, then refreshes every listed button so only matching
 * ones show ActiveMark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FPSSetButton : MonoBehaviour
{
    public Button Button;
    public Image ActiveMark;
    public int TargetFPS = -1;

    static List<FPSSetButton> activeButtons = new List<FPSSetButton>(4);

    private void OnEnable()
    {
        Button.onClick.AddListener(ApplyFPS);
        activeButtons.Add(this);
        RefreshTick();
    }

    private void OnDisable()
    {
        // Drops the ApplyFPS listener added in OnEnable, so re-enabling never registers it twice.
        Button.onClick.RemoveAllListeners();
        activeButtons.Remove(this);
    }

    void RefreshTick()
    {
        ActiveMark.gameObject.SetActive(GameCamera.Instance.TargetFPS == TargetFPS);
    }

    void ApplyFPS()
    {
        GameCamera.Instance.TargetFPS = TargetFPS;
        foreach (var button in activeButtons)
            button.RefreshTick();
    }

    private void Reset()
    {
        Button = GetComponent<Button>();
    }
}
