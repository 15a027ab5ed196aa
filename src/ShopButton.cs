/*
 * Exposes the most recently awakened instance as Instance; its tap handler opens the shop when the
 * active player is current, and otherwise returns home.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    #region Properties

    public Button Button;

    #region Static Fields

    public static ShopButton Instance;

    #endregion

    #endregion

    private void Awake()
    {
        Instance = this;
    }

    private void Reset()
    {
        Button = GetComponent<Button>();
    }

    #region Methods

    public void ShowButtonTap()
    {
        if (Mimenia.SDK.Player.Active.IsCurrent())
            ShopWindow.Show();
        else
            Players.ReturnHome(true);
    }

    #endregion
}
