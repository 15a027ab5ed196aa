/*
 * Calls every handler attached to OnAnimationEvent when SendAnimationEvent runs. With singleUse
 * set, the handlers are dropped after the first call, so later calls reach nobody.
 */
using System;
using UnityEngine;
using Mimenia.SDK;

public class AnimationEventPasser : MonoBehaviour
{
    #region Public methods

    public void SendAnimationEvent()
    {
        OnAnimationEvent.Execute();

        if (singleUse)
        {
            // The clear happens after the call, so any handler added while the event was running
            // is dropped as well.
            OnAnimationEvent = null;
        }
    }

    #endregion

    //===========================================================
    #region Inspector settings

    [SerializeField]
    protected bool singleUse;


    #endregion

    //===========================================================
    #region Events definitions

    public Action OnAnimationEvent;

    #endregion
}
