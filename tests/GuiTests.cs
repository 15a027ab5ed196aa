/*
 * Exercises the window and control layer of the UI on a freshly started game. Each test calls
 * Game.NewStart first, then drives windows through GUIManager and presses buttons by invoking
 * their onClick directly. The first three tests cover window order: queued calls wait for the open
 * window to close, confirm and dialog callbacks run only after their window has closed, and dialog
 * parts are removed a frame later. The last test builds a hidden box of controls, wires their
 * references and activates it, then checks the numbers each control derives from its value.
 */
using System.Collections.Generic;
using Example;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GuiTests
    {
        [Fact]
        public void Windows_OpenThroughTheManager_AndQueuedCallsWaitForTheOpenOne()
        {
            Game.NewStart();
            var events = new List<string>();
            // Both handlers record window names, so the final list proves the open and close order
            // across the info window and the dialog started from the queue.
            System.Action<WindowBase> opened = _w => events.Add("open " + _w.name), closed = _w => events.Add("close " + _w.name);
            GUIManager.OnWindowOpened += opened;
            GUIManager.OnWindowClosed += closed;
            // The handlers are added to static events, so the finally block removes them even when
            // an assertion throws; otherwise they would keep logging in later tests.
            try
            {
                var info = GUIManager.Instance.GetWindow<UISystemInfo>();
                // GetWindow hands back the window without opening it; it stays inactive until
                // Show.
                Assert.False(info.gameObject.activeSelf);
                info.Show("No connection");
                Assert.True(info.IsOpened && info.gameObject.activeSelf);
                Assert.Equal("No connection", info.transform.Find("Info").GetComponent<Text>().text);

                var dialogShown = 0;
                // With a window already open the queued actions do not run yet. The first one
                // opens a dialog, which makes the second wait again until that dialog closes.
                GUIManager.Instance.CallInQueue(() => { dialogShown++; UIDialog.Show(new UIDialog.Label("Second")); });
                GUIManager.Instance.CallInQueue(() => dialogShown++);
                Assert.Equal(0, dialogShown);

                // Closing the info window runs only the first queued action, taking the count from
                // 0 to 1, and the dialog that action opens holds back the second.
                info.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
                Assert.False(info.IsOpened || info.gameObject.activeSelf);
                Assert.Equal(1, dialogShown);

                // Closing the dialog releases the second queued action, taking the count to 2.
                GUIManager.Instance.CloseWindow<UIDialog>();
                Assert.Equal(2, dialogShown);
                Assert.Equal(new[] { "open UISystemInfo", "close UISystemInfo", "open UIDialog", "close UIDialog" }, events);
            }
            finally
            {
                GUIManager.OnWindowOpened -= opened;
                GUIManager.OnWindowClosed -= closed;
            }
        }

        [Fact]
        public void ConfirmAction_ClosesThenRunsTheChosenCallback()
        {
            Game.NewStart();
            var log = new List<string>();
            var confirm = UIConfirmAction.Instance;
            // The same window is reused for both buttons, so Init is called again on each pass to
            // set fresh callbacks and the question before reopening.
            foreach (var button in new[] { confirm.ConfirmButton, confirm.CancelButton })
            {
                // Each callback logs IsOpened at the moment it runs; "False" in both entries shows
                // the window closes before the chosen callback fires.
                confirm.Init(() => log.Add("yes, open " + confirm.IsOpened), () => log.Add("no, open " + confirm.IsOpened), "Sell?");
                confirm.Open();
                Assert.Equal("Sell?", confirm.Question.text);
                button.onClick.Invoke();
            }
            Assert.Equal(new[] { "yes, open False", "no, open False" }, log);
            Assert.False(confirm.gameObject.activeSelf);
        }

        [Fact]
        public void Dialog_ShowsItsParts_AndAButtonClosesItBeforeItsAction()
        {
            Game.NewStart();
            var log = new List<string>();
            // The third argument true marks "Later" as the action that also runs when the dialog
            // closes.
            var dialog = UIDialog.Show(new UIDialog.Label("Sell the barn?"),
                new UIDialog.Button("Yes", () => log.Add("pressed, open " + GUIElement<WindowBase>.GetElement<UIDialog>().IsOpened)),
                new UIDialog.Button("Later", () => log.Add("closed"), true));

            var texts = dialog.GetComponentsInChildren<Text>();
            // Texts come back in part order: the label first, then the buttons in the order given.
            Assert.Equal(new[] { "Sell the barn?", "Yes", "Later" }, System.Array.ConvertAll(texts, _t => _t.text));
            // A button built without items keeps its item panel hidden.
            Assert.False(dialog.GetComponentInChildren<UIDialogButton>().ItemPanel.activeSelf);

            // GetComponentInChildren finds the first button, "Yes". Pressing it closes the dialog,
            // which runs the close action "closed" first and only then the button's own action,
            // which already sees the dialog closed.
            dialog.GetComponentInChildren<UIDialogButton>().Button.onClick.Invoke();
            Assert.Equal(new[] { "closed", "pressed, open False" }, log);
            // The parts are gone only after a frame has run, not right after the press.
            EngineLoop.RunFrame(0.1f);
            Assert.Empty(dialog.GetComponentsInChildren<UIDialogPart>(true));

            // The button that also runs on close runs once when pressed.
            dialog = UIDialog.Show(new UIDialog.Button("Later", () => log.Add("later"), true));
            dialog.GetComponentInChildren<UIDialogButton>().Button.onClick.Invoke();
            Assert.Equal(new[] { "closed", "pressed, open False", "later" }, log);
        }
    
        [Fact]
        public void Controls_ButtonsScaleOnPress_TogglesFlip_SlidersShowValues_PanelsFade_TapsPassOn()
        {
            // The box stays inactive while the controls are added and wired, so in Unity their
            // Awake and OnEnable run only at SetActive(true), after every reference is in place.
            GameObject box = GameScene.Ui<RectTransform>(Game.NewStart(), "Controls").gameObject;
            box.SetActive(false);
            Image image = GameScene.Ui<Image>(box, "Button");
            EnhancedButton button = image.gameObject.AddComponent<EnhancedButton>();
            SpriteToggle toggle = GameScene.Ui<SpriteToggle>(box, "Toggle");
            GameData.Set(toggle, "image", toggle.gameObject.AddComponent<Image>());
            UITimeSlider timer = GameScene.Ui<UITimeSlider>(box, "Timer");
            timer.Slider = GameScene.Ui<Slider>(timer.gameObject, "Bar");
            timer.Count = GameScene.Ui<Text>(timer.gameObject, "Count");
            ScaleSlider scale = GameScene.Ui<ScaleSlider>(box, "Scale");
            scale.fillRect = GameScene.Ui<RectTransform>(scale.gameObject, "Fill");
            FillSlider fill = GameScene.Ui<FillSlider>(box, "Fill");
            Image fillImage = GameScene.Ui<Image>(fill.gameObject, "FillImage");
            GameData.Set(fill, "fillImage", fillImage);
            // The borders 0.1 and 0.9 map the value onto that stretch of the image: 0.75 gives 0.1
            // + 0.75 × 0.8 = 0.7, which is checked further down.
            GameData.Set(fill, "fillBorders", new Vector2(0.1f, 0.9f));
            PartedSlider parted = GameScene.Ui<PartedSlider>(box, "Parted");
            LayoutElement full = GameScene.Ui<LayoutElement>(parted.gameObject, "Full"), empty = GameScene.Ui<LayoutElement>(parted.gameObject, "Empty");
            GameData.Set(parted, "fillPart", full);
            GameData.Set(parted, "emptyPart", empty);
            SizeSlider size = GameScene.Ui<SizeSlider>(box, "Size");
            size.Image = GameScene.Ui<RectTransform>(size.gameObject, "Bar");
            size.Image.sizeDelta = new Vector2(200f, 20f);
            ShowHidePanel panel = GameScene.Ui<ShowHidePanel>(box, "Shade");
            panel.Image = panel.gameObject.AddComponent<Image>();
            panel.Alpha = panel.gameObject.AddComponent<FloatLinearTweener>();
            OnTapListener listener = GameScene.Ui<OnTapListener>(box, "Listener");
            TapPasser passer = GameScene.Ui<TapPasser>(box, "Passer");
            passer.Target = listener;
            ScrollRect scroll = GameScene.Ui<ScrollRect>(box, "Scroll");
            scroll.viewport = GameScene.Ui<RectTransform>(scroll.gameObject, "Viewport");
            // A viewport 100 wide and pivoted at its left edge spans x from 0 to 100, so 50 is its
            // middle and 95 lies 5 from its right edge.
            scroll.viewport.sizeDelta = new Vector2(100f, 20f);
            scroll.viewport.pivot = new Vector2(0f, 0.5f);
            ScrollbarEdgeScaling item = GameScene.Ui<ScrollbarEdgeScaling>(scroll.viewport.gameObject, "Item");
            item.Owner = scroll;
            item.transform.localPosition = new Vector3(50f, 0f, 0f);
            box.SetActive(true);
            // An item in the middle of a left-pivoted viewport keeps its size; at its edge it shrinks away.
            Assert.Equal(Vector3.one, item.transform.localScale);
            item.transform.localPosition = new Vector3(95f, 0f, 0f);
            // The item's scale is worked out again when the scroll value changes; at x = 95 it
            // halves to 0.5.
            scroll.onValueChanged.Invoke(Vector2.zero);
            Assert.Equal(0.5f, item.transform.localScale.x, 3);

            // Pressed the button shrinks and lights up additively; released under the pointer it grows to hover size.
            var pointer = new PointerEventData(EventSystem.current);
            // 0.2 seconds of frames let the press animation reach its end scale of 0.9.
            button.OnPointerDown(pointer);
            EngineLoop.Run(0.2f);
            Assert.Equal(0.9f, image.transform.localScale.x, 3);
            Assert.Equal("Additive", image.material.name);
            // Adding the image to the hovered list makes the release count as under the pointer,
            // which selects the hover scale 1.1.
            pointer.hovered.Add(image.gameObject);
            button.OnPointerUp(pointer);
            EngineLoop.Run(0.2f);
            Assert.Equal(1.1f, image.transform.localScale.x, 3);
            Assert.Equal(Graphic.defaultGraphicMaterial, image.material);
            Assert.Equal(Color.white, image.color);

            // An inactive toggle shows its image at half alpha and an active one at full alpha.
            toggle.Active = false;
            Assert.Equal(0.5f, toggle.GetComponent<Image>().color.a);
            toggle.Active = true;
            Assert.Equal(1f, toggle.GetComponent<Image>().color.a);

            // Set(15, 60, false) puts the bar at 0.75, that is 1 − 15/60, while the count text
            // shows the 15 as "15s".
            timer.Set(15, 60, false);
            Assert.Equal(0.75f, timer.Slider.Value);
            Assert.Equal("15s", timer.Count.text);
            scale.Value = 0.25f;
            Assert.Equal(0.25f, scale.fillRect.localScale.x);
            fill.Value = 0.75f;
            Assert.Equal(0.7f, fillImage.fillAmount, 3);
            // The parted slider splits 10000 of flexible width by value: 0.25 gives 2500 to the
            // full part and 7500 to the empty one.
            parted.Value = 0.25f;
            Assert.Equal(2500f, full.flexibleWidth);
            Assert.Equal(7500f, empty.flexibleWidth);
            // With the bar 200 wide, 0.5 gives a width of 100; at 0 the width stays at 20 rather
            // than dropping to 0.
            size.Value = 0.5f;
            Assert.Equal(100f, size.Image.sizeDelta.x);
            size.Value = 0f;
            Assert.Equal(20f, size.Image.sizeDelta.x);

            var hidden = 0;
            panel.OnHidden += () => hidden++;
            // 0.3 seconds of frames are enough for the fade passed 4 to finish. OnHidden fires on
            // hiding only, so showing again leaves the count at 1.
            panel.DoHide(4f);
            EngineLoop.Run(0.3f);
            Assert.False(panel.Image.enabled);
            Assert.Equal(0f, panel.Image.color.a);
            Assert.Equal(1, hidden);
            panel.DoShow(4f);
            EngineLoop.Run(0.3f);
            Assert.True(panel.Image.enabled && panel.Image.color.a == 1f);
            Assert.Equal(1, hidden);

            var taps = 0;
            listener.onTap += () => taps++;
            // The passer forwards its tap to its target listener, whose onTap runs once.
            passer.OnTap();
            Assert.Equal(1, taps);
        }
    }
}
