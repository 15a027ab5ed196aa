/*
 * Holds the per-language font swap tables edited in the inspector. The most recently enabled
 * instance is exposed statically, and GetInfo returns the first entry whose language code matches.
 * With no live instance, GetInfo returns null and the Swappers property returns null.
 */
using System;

using UnityEngine;

[ExecuteInEditMode]
public class LanguageFontSwapperSettings : MonoBehaviour
{
    [Serializable]
    public class SwapInfo
    {
        public LanguageCode Code;
        public SwapTarget[] Swaps = new SwapTarget[1];
    }

    [Serializable]
    public class SwapTarget
    {
        public Font Source;
        public Font Target;
        /// <summary>
        /// A negative fontResize means keep the size; spacingResize multiplies line spacing.
        /// </summary>
        public float fontResize = -1f;
        public float spacingResize = 1f;
    }

    [SerializeField]
    private SwapInfo[] swappers = new SwapInfo[0];

    void OnEnable()
    {
        instance = this;
        // Kept across scenes in play mode; in the editor outside it DontDestroyOnLoad is refused.
        if (Application.isPlaying)
            DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Set by the latest OnEnable. Unity's overloaded != makes a destroyed instance read as
    /// missing.
    /// </summary>
    private static LanguageFontSwapperSettings instance;

    public static SwapInfo[] Swappers { get { return instance != null ? instance.swappers : null;  } }

    public static SwapInfo GetInfo(LanguageCode _code)
    {
        if(instance == null) return null;
        foreach(var swap in instance.swappers)
            if(swap.Code == _code)
                return swap;
        return null;
    }
}
