/*
 * Survives scene loads and handles external string messages that pause into the quit window or
 * resume time.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.GUI;


public class WebGLGateway : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
        SendMsg("started");
    }
    public static void SendMsg(string pMessage, string pReciever = "MimeniaEvt")
    {
    }

    void ExtMessage(string pMsg)
    {
        Debug.Log("message recieved " + pMsg);
        // While fullscreen, every message, pause included, only resets the time scale to 1.
        if (Screen.fullScreen)
        {
            Time.timeScale = 1;
        }
        else if (pMsg == "pause")
        {
            // Skip when the quit window is already open, avoiding a repeated save.
            if (!GUIManager.Instance.GetWindow<QuitWindow>().IsOpened && Player.FBAvailible)
            {
                Player.Current.Save(false, false);
                QuitWindow.Show(true, string.Empty);
            }
        }
        else if (pMsg == "unpause")
        {
            Time.timeScale = 1;
        }            
    }
}
