/*
 * Shows or hides this object from the state of its dependency areas. Awake hooks Check to each
 * non-null area's unlock and timer events and to player level-up, and OnDestroy removes the same
 * handlers. Each event recomputes visibility from scratch, using the test that Mode selects.
 */
using Mimenia.SDK;
using UnityEngine;

[SelectionBase]
public class AreaBorder : MonoBehaviour
{
    public enum ShowMode
    {
        ShowWhenClosed,
        ShowWhenOpenable
    }

    /// <summary>
    /// Any value not handled in Check hides the object.
    /// </summary>
    public ShowMode Mode;
    public Area[] Dependencies = new Area[0];


    private void Awake()
    {
        if (Dependencies != null)
        {
            // Null entries are skipped here and in Check.
            for (int a = Dependencies.Length - 1; a >= 0; --a)
            {
                if(Dependencies[a] != null)
                {
                    Dependencies[a].OnUnlocked += Check;
                    Dependencies[a].OnTimerStatus += Check;
                }
            }
        }

        Player.OnLevelUp += Player_OnLevelUp;
    }

    private void Player_OnLevelUp(Player _player)
    {
        Check();
    }

    private void OnDestroy()
    {
        // Removing the handlers that Awake added stops the areas and Player from calling Check on
        // a destroyed object.
        if(Dependencies != null)
        {
            for (int a = Dependencies.Length - 1; a >= 0; --a)
            {
                if (Dependencies[a] != null)
                {
                    Dependencies[a].OnUnlocked -= Check;
                    Dependencies[a].OnTimerStatus -= Check;
                }
            }
        }

        Player.OnLevelUp -= Player_OnLevelUp;
    }

    /// <summary>
    /// Lets Check be attached to the events that pass a bool; the bool is ignored.
    /// </summary>
    void Check(bool _b)
    {
        Check();
    }

    void Check()
    {
        bool activate;

        switch (Mode)
        {
            case ShowMode.ShowWhenClosed:
                activate = false;

                // Example: of three areas, only one still locked, the loop stops at it and the
                // border shows. With an empty array or all areas unlocked, the border hides.
                for (int a = Dependencies.Length - 1; a >= 0; --a)
                {
                    if (Dependencies[a] != null && !Dependencies[a].Unlocked)
                    {
                        activate = true;
                        break;
                    }
                }
                break;
            case ShowMode.ShowWhenOpenable:
                activate = false;

                for (int a = Dependencies.Length - 1; a >= 0; --a)
                {
                    if (Dependencies[a] != null && Dependencies[a].EnabledForOpen)
                    {
                        activate = true;
                        break;
                    }
                }
                break;
            default:
                activate = false;
                break;
        }

        gameObject.SetActive(activate);
    }
}
