/*
 * Checks that a CheckBoxButton flips on each pointer click, using a box and a check-mark image
 * built by hand in a freshly started scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UiControlTests
    {
        [Fact]
        public void CheckBoxButton_EachClickFlipsTheCheckMark()
        {
            GameObject scene = Game.NewStart();
            GameObject box = new GameObject("CheckBox", typeof(RectTransform));
            box.transform.SetParent(scene.transform);
            GameObject mark = new GameObject("Mark", typeof(RectTransform));
            mark.transform.SetParent(box.transform);
            Image image = mark.AddComponent<Image>();
            CheckBoxButton button = box.AddComponent<CheckBoxButton>();
            // The check image is a private instance field, so reflection hands the mark's Image to
            // the button.
            typeof(CheckBoxButton).GetField("checkImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(button, image);
            EngineLoop.RunFrame(0.1f);

            PointerEventData click = new PointerEventData(EventSystem.current);
            // The same click is sent twice: the first must leave Active false, and the second must
            // leave the mark enabled again.
            ExecuteEvents.Execute(box, click, ExecuteEvents.pointerClickHandler);
            Assert.False(button.Active);
            ExecuteEvents.Execute(box, click, ExecuteEvents.pointerClickHandler);
            Assert.True(image.enabled);
        }
    }
}
