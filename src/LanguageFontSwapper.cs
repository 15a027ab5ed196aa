/*
 * Swaps fonts on a fixed list of Text components to suit the current language. On enable and on
 * every language change, it restores each target's recorded font, size and line spacing. If the
 * settings define swaps for the new language, it then replaces each matching font and scales size
 * and spacing. The recorded originals are serialized but hidden; Awake restores and discards any
 * saved copy.
 */
using System;
using Mimenia.SDK;

using UnityEngine;
using UnityEngine.UI;

public sealed class LanguageFontSwapper : LanguageReciever
{
    /// <summary>
    /// Snapshot of one Text's font, size and line spacing. With a null target nothing is recorded,
    /// and DoRevert does nothing.
    /// </summary>
    [Serializable]
    private class OrignalState
    {
        public Text Target;
        public Font Font;
        public int size;
        public float spacing;

        public OrignalState(Text _target)
        {
            Target = _target;
            if(_target == null) return;
            Font = _target.font;
            size = _target.fontSize;
            spacing = _target.lineSpacing;
        }

        public void DoRevert()
        {
            if(Target == null) return;
            Target.font = Font;
            Target.fontSize = size;
            Target.lineSpacing = spacing;
        }
    }

    [SerializeField]
    private Text[] possibleTargets = new Text[0];

    [SerializeField, HideInInspector]
    OrignalState[] RevertInfo;

    bool isSwapped = false;

    /// <summary>
    /// Restoring and discarding the saved snapshot means the next swap records fresh originals.
    /// </summary>
    void Awake()
    {
        if(RevertInfo != null)
        {
            for(int i = RevertInfo.Length - 1; i >= 0; --i)
                RevertInfo[i].DoRevert();
            RevertInfo = null;
        }
        isSwapped = false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ChangedLanguage(Language.CurrentLanguage);
    }

    public override void ChangedLanguage(LanguageCode _code)
    {
        // Reverting first keeps scaling from compounding. Without it, a 0.8 resize applied twice
        // to size 20 would give 16, then 12.
        if(isSwapped && RevertInfo != null)
        {
            for(int i = RevertInfo.Length - 1; i >= 0; --i)
                if(RevertInfo[i] != null) RevertInfo[i].DoRevert();
        }

        isSwapped = false;

        var swapper = LanguageFontSwapperSettings.GetInfo(_code);
        if(swapper == null) return;

        isSwapped = true;

        // A snapshot is only taken when none exists or it covers too few targets. Because the
        // revert runs just before, it records the unswapped values.
        if(RevertInfo == null || RevertInfo.Length < possibleTargets.Length)
        {
            RevertInfo = new OrignalState[possibleTargets.Length];
            for(int i = possibleTargets.Length - 1; i >= 0; --i)
                RevertInfo[i] = new OrignalState(possibleTargets[i]);
        }

        for(int i = possibleTargets.Length - 1; i >= 0; --i)
        {
            var target = possibleTargets[i];
            if(target == null) continue;

            // The loop runs from the end and stops at the first match, so the last matching entry
            // in Swaps wins.
            for(int j = swapper.Swaps.Length - 1; j >= 0; --j)
            {
                var swap = swapper.Swaps[j];
                if(swap.Source == target.font)
                {
                    target.font = swap.Target;

                    // A resize of zero or less (the default is -1) leaves the size alone.
                    // Otherwise the result is truncated: 0.85 × 25 = 21.25 becomes 21.
                    if(swap.fontResize > 0)
                        target.fontSize = (int)(swap.fontResize * target.fontSize);

                    // Line spacing is always multiplied; the default factor of 1 leaves it
                    // unchanged.
                    target.lineSpacing *= swap.spacingResize;

                    break;
                }
            }
        }
    }
}

public class LanguageFontSwapperException : MonoBehaviour
{
    public bool ThisObjectOnly;
}
