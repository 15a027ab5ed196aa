using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The GUI root: GUIManager with the GUI camera and the canvas, and under the canvas the windows as their prefabs
        /// hold them (switched on so that they wake; each window then closes itself).
        /// </summary>
        static partial void AddGui(GameObject _root)
        {
            GameObject gui = Child(_root, "GUI");
            GUIManager manager = gui.AddComponent<GUIManager>();
            Canvas canvas = Ui<Canvas>(gui, "Canvas");
            GameData.Set(manager, "canvas", canvas);
            GameData.Set(manager, "guiCamera", Child(gui, "GUI Camera").AddComponent<Camera>());
            GameData.Set(manager, "additiveMaterial", new Material((Shader)null) { name = "Additive" });
            GameData.Set(manager, "grayscaleMaterial", new Material((Shader)null) { name = "Grayscale" });
            GameObject windows = canvas.gameObject;

            UISystemInfo info = Ui<UISystemInfo>(windows, "UISystemInfo");
            GameData.Set(info, "closeButton", Ui<Button>(info.gameObject, "Close"));
            GameData.Set(info, "infoText", Ui<Text>(info.gameObject, "Info"));

            UIConfirmAction confirm = Ui<UIConfirmAction>(windows, "UIConfirmAction");
            confirm.Question = Ui<Text>(confirm.gameObject, "Question");
            confirm.ConfirmButton = Ui<Button>(confirm.gameObject, "Confirm");
            confirm.CancelButton = Ui<Button>(confirm.gameObject, "Cancel");

            UIDialog dialog = Ui<UIDialog>(windows, "UIDialog");
            GameData.Set(dialog, "content", Ui<RectTransform>(dialog.gameObject, "Content"));
            UIDialogText label = Prefab<UIDialogText>("Label part");
            label.Text = Ui<Text>(label.gameObject, "Text");
            GameData.Set(dialog, "labelPart", EngineLoop.MakePrefab(label.gameObject).GetComponent<UIDialogText>());
            UIDialogButton button = Prefab<UIDialogButton>("Button part");
            button.Button = Ui<Button>(button.gameObject, "Button");
            button.Text = Ui<Text>(button.Button.gameObject, "Text");
            button.ItemPanel = Ui<RectTransform>(button.gameObject, "Item").gameObject;
            button.ItemIcon = Ui<Image>(button.ItemPanel, "Icon");
            button.ItemCount = Ui<Text>(button.ItemPanel, "Count");
            GameData.Set(dialog, "buttonPart", EngineLoop.MakePrefab(button.gameObject).GetComponent<UIDialogButton>());
        }

        /// <summary>A UI object (with a RectTransform) under _parent holding a new T.</summary>
        public static T Ui<T>(GameObject _parent, string _name) where T : Component
        {
            GameObject go = new GameObject(_name, typeof(RectTransform));
            go.transform.SetParent(_parent.transform);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>A UI object outside the scene holding a new T: made a prefab once filled.</summary>
        static T Prefab<T>(string _name) where T : Component
        {
            return new GameObject(_name, typeof(RectTransform)).AddComponent<T>();
        }
    }
}
