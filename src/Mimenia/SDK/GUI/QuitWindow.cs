using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// Окно паузы и выхода: показывает сообщение и, если просили, останавливает время игры до закрытия.
    /// </summary>
    public class QuitWindow : WindowBase
    {
        [SerializeField]
        private Text message;

        /// <summary>
        /// Opens the window with _message, or the default text when it is empty; _pause stops the game's time.
        /// </summary>
        public static void Show(bool _pause, string _message)
        {
            var window = GUIManager.Instance.GetWindow<QuitWindow>();
            window.Open();
            window.message.text = string.IsNullOrEmpty(_message) ? Language.Get("quit_paused") : _message;
            if (_pause)
                Time.timeScale = 0;
        }

        public override void OnClose()
        {
            base.OnClose();
            Time.timeScale = 1;
        }
    }
}
