using System;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// The screen's orientation: the canvas reports its size changes, the parts that lay out per orientation follow.
    /// </summary>
    public partial class GUIManager
    {
        /// <summary>
        /// The screen is at least as wide as high.
        /// </summary>
        public static bool isLandscape
        {
            get { return Screen.width >= Screen.height; }
        }

        /// <summary>
        /// The screen changed its size (it was turned).
        /// </summary>
        public static event Action OnDimentionChangeGlobal;

        private void OnRectTransformDimensionsChange()
        {
            OnDimentionChangeGlobal.Execute();
        }
    }
}
