using System;

namespace Mimenia.SDK.GUI
{
    public partial class GUIManager
    {
        /// <summary>The window of the type; null when there is none.</summary>
        public WindowBase GetWindow(Type _type)
        {
            return windows.Find(_window => _type.IsInstanceOfType(_window));
        }

        /// <summary>The open window of the type; null when none is open.</summary>
        public static WindowBase GetOpened(Type _type)
        {
            return Instance.windows.Find(_window => _window.IsOpened && _type.IsInstanceOfType(_window));
        }
    }
}
