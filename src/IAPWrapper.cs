/*
 * Abstract base for an in-app store component: the static Instance receives Purchase calls through
 * the abstract Buy, and subclasses report each bundle's subscription state.
 */
using System;
using Holders;
using UnityEngine;
using UnityEngine.Purchasing;

public abstract class IAPWrapper : MonoBehaviour
{
    public static IAPWrapper Instance;
    public static Action OnLoaded;

    public static void Purchase(string pBundle)
    {
        // A purchase made before Instance is set only logs an error and is dropped.
        if (Instance != null)
        {
            Instance.Buy(pBundle);
        }
        else
        {
            Debug.LogError("Store not initialized ");
        }
    }

    public abstract void Buy(string pBundle);

    public abstract long RemainingSubTime(string pBundle);

    public abstract Result IsAutoRenewing(string _bundle);

    public abstract Result IsSubscribed(string _bundle);

    public abstract Result IsCanceled(string _bundle);

    public abstract void ReInitWrapper(Action _onInitialized);

}
