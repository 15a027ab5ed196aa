using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The tutorial window (UITutorialInterface with the dialog bubble prefab) under the GUI canvas, the wheat field's
        /// view marked as the dynamic target "tutorial_field", the first tutorial as its prefab holds its stages (a frame's
        /// wait, find the field, a dialog, a wait, the camera to the field, a tap on it, ten coins), and Tutorials on the player, which
        /// begins that tutorial while the player has not played it through.
        /// </summary>
        static partial void AddTutorials(GameObject _root, GameObject _player)
        {
            GameObject canvas = _root.GetComponentInChildren<Canvas>(true).gameObject;
            UITutorialInterface window = Ui<UITutorialInterface>(canvas, "UITutorialInterface");
            window.Settings = WindowBase.WindowSettings.Secondary;
            window.AnyClickButton = Ui<Button>(window.gameObject, "AnyClick");
            window.Panel = Ui<RectTransform>(window.gameObject, "Panel");
            window.Text = Ui<Text>(window.Panel.gameObject, "Text");
            window.SpeakerName = Ui<Text>(window.Panel.gameObject, "Speaker");
            window.NextButton = Ui<Button>(window.Panel.gameObject, "Next");
            BubbleDialog bubble = Prefab<BubbleDialog>("Dialog bubble");
            bubble.AnyClickButton = Ui<Button>(bubble.gameObject, "AnyClick");
            bubble.Text = Ui<Text>(bubble.gameObject, "Text");
            bubble.NextButton = Ui<Button>(bubble.gameObject, "Next");
            window.BubblePrefab = EngineLoop.MakePrefab(bubble.gameObject).GetComponent<BubbleDialog>();

            EntityDatabase.instance[11].View.AddComponent<DynamicTarget>().Name = "tutorial_field";

            Tutorial tutorial = Child(_root, "Tutorial Intro").AddComponent<Tutorial>();
            // One frame for the map's views to wake, then the field is looked up.
            Stage<TutorialActionWait>(tutorial).Seconds = 0f;
            Stage<TutorialActionSetTargetDynamic>(tutorial).TargetName = "tutorial_field";
            TutorialStageDialog dialog = Stage<TutorialStageDialog>(tutorial);
            dialog.Text = "tutorial_intro";
            dialog.Position = UITutorialInterface.TutorialPosition.TopLeft;
            Stage<TutorialActionWait>(tutorial).Seconds = 1f;
            Stage<TutorialActionCameraMove>(tutorial).Zoom = GameCamera.ZoomLevel.Close;
            TutorialStageDialog tap = Stage<TutorialStageDialog>(tutorial);
            tap.Text = "tutorial_tap";
            tap.Position = UITutorialInterface.TutorialPosition.TopRight;
            tap.HideNextButton = true;
            Stage<TutorialStageClickEntity>(tutorial).HighPriority = true;
            Stage<TutorialStageDialogClose>(tutorial).Forced = true;
            Stage<TutorialActionGiveItem>(tutorial).Items = new[] { new Mimenia.SDK.Items.Item(1, 10) };

            _player.AddComponent<Tutorials>().StartTutorial = tutorial;
        }

        /// <summary>A stage as the tutorial prefab holds it: a hidden component on the tutorial's object, in its list.</summary>
        public static T Stage<T>(TutorialBase _tutorial) where T : TutorialStage
        {
            T stage = _tutorial.gameObject.AddComponent<T>();
            stage.hideFlags = HideFlags.HideInInspector;
            _tutorial.Stages.Add(stage);
            return stage;
        }
    }
}
