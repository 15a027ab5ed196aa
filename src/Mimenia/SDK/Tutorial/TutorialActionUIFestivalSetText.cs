/*
 * A tutorial step that passes its localized text and sprite to the festival window's SetText, then
 * completes at once within Begin.
 */
using Mimenia.SDK.GUI;
using UnityEngine;


namespace Mimenia.SDK.Tutorial
{
    public class TutorialActionUIFestivalSetText : TutorialAction
    {
        public const string Name = "FT/UIFestivalSetText";

        public StringLocale Text;
        public Sprite Image;

        protected override void Begin()
        {
            var newFestivalUI = GUIManager.Instance.GetWindow<UINewFestivalInterface>();
            newFestivalUI.SetText(Text, Image);
            Complete();
        }
    }
}
