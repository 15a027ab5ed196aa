using System;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Окно: открывается и закрывается само, сообщая об этом GUIManager. Закрытое окно выключено.
    /// </summary>
    public class WindowBase : GUIElement<WindowBase>
    {
        /// <summary>
        /// Window kinds that GUIManager.AnyWindowsOpened and CallInQueue may ignore.
        /// </summary>
        [Flags]
        public enum WindowSettings
        {
            None = 0,
            Drag = 1,
            Popup = 2,
            Secondary = 4
        }

        public WindowSettings Settings;

        public bool IsOpened { get; private set; }

        /// <summary>
        /// True while the window is closing (during OnClose and the close events).
        /// </summary>
        public bool isClosing { get; private set; }

        /// <summary>
        /// The window is still filling its content.
        /// </summary>
        protected bool isLoading;

        /// <summary>
        /// Raised after this window has closed.
        /// </summary>
        public event Action OnThisClosed;

        /// <summary>
        /// A window starts closed: the scene holds it switched on only so that it wakes.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(IsOpened);
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Opens with the open sound.
        /// </summary>
        public bool Open()
        {
            return Open(true);
        }

        /// <summary>
        /// Opens for an entity; a plain window just opens.
        /// </summary>
        public virtual bool Open(EntityBase _entity)
        {
            return Open();
        }

        /// <summary>
        /// Opens the window unless TryOpen refuses; an open window stays as it is. True when the window is open.
        /// </summary>
        public bool Open(bool _playSound)
        {
            if (IsOpened)
                return true;
            if (!TryOpen())
                return false;

            IsOpened = true;
            gameObject.SetActive(true);
            if (_playSound)
                AudioController.Play("window_open");
            OnOpen();
            GUIManager.WindowOpened(this);
            return true;
        }

        public void Close()
        {
            if (!IsOpened)
                return;

            IsOpened = false;
            isClosing = true;
            OnClose();
            gameObject.SetActive(false);
            OnThisClosed.Execute();
            GUIManager.WindowClosed(this);
            isClosing = false;
        }

        /// <summary>
        /// Asked before opening: false keeps the window closed.
        /// </summary>
        protected virtual bool TryOpen()
        {
            return true;
        }

        public virtual void OnOpen()
        {
        }

        public virtual void OnClose()
        {
        }

        // added for money
        protected const string SHOW_TRIGGER = "Show";
        protected const string HIDE_TRIGGER = "Hide";

        public static bool Open<TWindow>() where TWindow : WindowBase
        {
            return GetElement<TWindow>().Open();
        }

        public static bool Open<TWindow>(EntityBase _entity) where TWindow : WindowBase
        {
            return GetElement<TWindow>().Open(_entity);
        }
    }
}
