using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Корень интерфейса: находит окна среди своих детей, открывает и закрывает их, держит очередь
    /// вызовов, ждущих закрытия окон, и состояние скрытого интерфейса.
    /// </summary>
    public partial class GUIManager : MonoBehaviour
    {
        public enum SpriteMode
        {
            Normal,
            Additive,
            Grayscale
        }

        /// <summary>
        /// A call waiting for the open windows to close; the flags name the window kinds it does not wait for.
        /// </summary>
        private class QueuedCall
        {
            public Action Call;
            public bool IgnoreDrag;
            public bool IgnorePopup;
            public bool IgnoreSecondary;
        }

        public static GUIManager Instance { get; private set; }

        public static Camera Camera { get; private set; }

        public static Canvas Canvas { get; private set; }

        public static bool IsUIHidden
        {
            get { return Instance != null && Instance.hiders.Count > 0; }
        }

        public static event Action<WindowBase> OnWindowOpened;
        public static event Action<WindowBase> OnWindowClosed;

        /// <summary>
        /// Raised with true when the interface shows again and false when it hides.
        /// </summary>
        public static event Action<bool> OnUIVisibilityChanged;

        [SerializeField]
        private Camera guiCamera;

        [SerializeField]
        private Canvas canvas;

        [SerializeField]
        private Material additiveMaterial;

        [SerializeField]
        private Material grayscaleMaterial;

        private readonly List<WindowBase> windows = new List<WindowBase>();
        private readonly Queue<QueuedCall> queue = new Queue<QueuedCall>();
        private readonly HashSet<object> hiders = new HashSet<object>();

        private void Awake()
        {
            Instance = this;
            Camera = guiCamera;
            Canvas = canvas;
            // Closed windows are switched off, so the search includes inactive children.
            windows.AddRange(GetComponentsInChildren<WindowBase>(true));
        }

        public T GetWindow<T>() where T : WindowBase
        {
            return (T)windows.Find(_window => _window is T);
        }

        public T OpenWindow<T>() where T : WindowBase
        {
            var window = GetWindow<T>();
            window.Open();
            return window;
        }

        public void CloseWindow<T>() where T : WindowBase
        {
            GetWindow<T>().Close();
        }

        /// <summary>
        /// True while an open window is not of a kind that the flags ignore.
        /// </summary>
        public bool AnyWindowsOpened(bool _ignoreDrag = false, bool _ignorePopup = false, bool _ignoreSecondary = false)
        {
            var ignored = (_ignoreDrag ? WindowBase.WindowSettings.Drag : 0)
                | (_ignorePopup ? WindowBase.WindowSettings.Popup : 0)
                | (_ignoreSecondary ? WindowBase.WindowSettings.Secondary : 0);
            return windows.Exists(_window => _window.IsOpened && (_window.Settings & ignored) == 0);
        }

        /// <summary>
        /// Closes the open windows; secondary ones only with _includeSecondary.
        /// </summary>
        public void CloseAllWindows(bool _includeSecondary)
        {
            foreach (var window in windows)
            {
                if (_includeSecondary || (window.Settings & WindowBase.WindowSettings.Secondary) == 0)
                    window.Close();
            }
        }

        /// <summary>
        /// Runs the call now when no window holds it, otherwise after the windows close, in the order
        /// of the calls: a call that opens a window holds the ones behind it until that window closes.
        /// </summary>
        public void CallInQueue(Action _call, bool _ignoreDrag = true, bool _ignorePopup = true, bool _ignoreSecondary = true)
        {
            queue.Enqueue(new QueuedCall { Call = _call, IgnoreDrag = _ignoreDrag, IgnorePopup = _ignorePopup, IgnoreSecondary = _ignoreSecondary });
            CallNext();
        }

        private void CallNext()
        {
            while (queue.Count > 0)
            {
                var next = queue.Peek();
                if (AnyWindowsOpened(next.IgnoreDrag, next.IgnorePopup, next.IgnoreSecondary))
                    return;
                queue.Dequeue();
                next.Call.Execute();
            }
        }

        /// <summary>
        /// Hides the interface while any owner asks for it; it shows again when the last owner lets go.
        /// </summary>
        public static void SetUIHidden(bool _hidden, object _owner)
        {
            var wasHidden = IsUIHidden;
            if (_hidden)
                Instance.hiders.Add(_owner);
            else
                Instance.hiders.Remove(_owner);

            if (wasHidden == IsUIHidden)
                return;
            Canvas.enabled = !IsUIHidden;
            OnUIVisibilityChanged.Execute(!IsUIHidden);
        }

        /// <summary>
        /// Draws the images normally, additively (so a tint adds light) or in grey.
        /// </summary>
        public static void ToggleSpriteMode(Image[] _images, SpriteMode _mode)
        {
            var material = _mode == SpriteMode.Additive ? Instance.additiveMaterial
                : _mode == SpriteMode.Grayscale ? Instance.grayscaleMaterial : null;
            foreach (var image in _images)
            {
                image.material = material;
            }
        }

        internal static void WindowOpened(WindowBase _window)
        {
            OnWindowOpened.Execute(_window);
        }

        internal static void WindowClosed(WindowBase _window)
        {
            OnWindowClosed.Execute(_window);
            if (Instance != null)
                Instance.CallNext();
        }

        // added for money
        /// <summary>
        /// Opens the window once no other window is open.
        /// </summary>
        public void OpenWindowQueued<T>() where T : WindowBase
        {
            CallInQueue(() => OpenWindow<T>(), false, false, false);
        }
    }
}
