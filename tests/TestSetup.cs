using System;
using System.IO;
using Example;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine stand-in keeps one world in static state: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Game
    {
        static Game()
        {
            EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
        }

        /// <summary>A first start on a device with nothing saved: the scene is built and its first frame run.</summary>
        public static GameObject NewStart()
        {
            PlayerPrefs.DeleteAll();
            PlayerData.ClearGlobalData();
            Application.version = "1.0.0";
            return Restart();
        }

        /// <summary>The game started again on the same device: what was saved stays.</summary>
        public static GameObject Restart()
        {
            GameObject scene = GameScene.Build();
            EngineLoop.RunFrame(0.1f);
            return scene;
        }

        /// <summary>A tap on the object, as the event system hands it to the camera.</summary>
        public static void Tap(GameObject _pressed)
        {
            GameCamera.Instance.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPressRaycast = new RaycastResult { gameObject = _pressed } });
        }

        /// <summary>Presses the open dialog's button.</summary>
        public static void ConfirmDialog()
        {
            GUIManager.Instance.GetWindow<UIDialog>().GetComponentInChildren<UIDialogButton>().Button.onClick.Invoke();
        }

        /// <summary>Drags the panel's cell of the item (-1: the basket) over the object for a while, then drops it there.</summary>
        public static void Drag(UIFeedBase _panel, int _item, GameObject _over, float _hold = 0.1f)
        {
            DragItemPrefab cell = Array.Find(_panel.GetComponentsInChildren<DragItemPrefab>(), _c => _c.ItemId == _item);
            var data = new PointerEventData(null) { pointerEnter = _over };
            cell.OnBeginDrag(data);
            cell.OnDrag(data);
            EngineLoop.Run(_hold);
            cell.OnEndDrag(data);
        }
    }
}
