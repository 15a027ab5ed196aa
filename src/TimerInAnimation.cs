/*
 * Counts down from fullTime in one-second steps, showing the formatted remaining time in a Text.
 * It stops when the time runs out or the enclosing WindowBase closes. StartTimer cancels any
 * running countdown, resets the time, shows it at once and starts a new loop.
 */
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class TimerInAnimation : MonoBehaviour
{
    #region Private Methods

    private void StartTimer()
    {
        StopAllCoroutines();

        currentTime = fullTime;
        timeText.text = Clocks.SecToTime(currentTime);
        StartCoroutine(UpdateTimer());
    }

    private IEnumerator UpdateTimer()
    {
        WindowBase parentWindow = GetComponentInParent<WindowBase>();

        // The check runs before each wait, so the loop exits if no parent window is found.
        while (parentWindow != null && parentWindow.IsOpened && currentTime > 0)
        {
            yield return new WaitForSeconds(1f);
            currentTime--;
            timeText.text = Clocks.SecToTime(currentTime);
        }
        yield break;
    } 

    #endregion

    //============================================================
    #region Inspector settings

    [SerializeField]
    private Text timeText;
    private float currentTime;

    [SerializeField]
    private float fullTime = 180f;
    #endregion
}
