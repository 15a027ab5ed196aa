/*
 * Tests of taps on the world's objects and what they open: port boxes, producers, animal pens,
 * house drop bubbles, fallen logs and the floating frame. Tap hands the pressed object to
 * Game.Tap, then runs one frame so the resulting windows and changes settle before the assertions.
 * Most tests stop the intro tutorial first, so that it does not take the taps for its own stages.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TapTests
    {
        /// <summary>A tap on the object, as the event system hands it to the camera.</summary>
        static void Tap(GameObject _pressed)
        {
            Game.Tap(_pressed);
            // One frame lets the tap's effects take place before the caller checks them.
            EngineLoop.RunFrame(0.1f);
        }


        static T Window<T>() where T : WindowBase
        {
            return GUIManager.Instance.GetWindow<T>();
        }

        [Fact]
        public void ATapOnAPortBoxLoadsIt()
        {
            Game.NewStart();
            // 10 extra wheat lets the tap fill the first request, which completes its quest.
            Player.Current.Items.AddItem(3, 10, null, StatisticTag.NONE);
            EntityPort port = Player.Current.Entities.GetEntity<EntityPort>();
            Tap(port.ViewGameObject.GetComponentInChildren<PortBox>().gameObject);
            Assert.True(port.Requests[0].BaseQuest.IsComplete);
        }

        [Fact]
        public void TapsOpenTheProducersPanels_AndTheFieldIsSownAndHarvestedThroughIt()
        {
            // The intro tutorial, which holds the taps for its own stages, is left aside.
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            PlayerItems items = Player.Current.Items;
            EntityProducer field = (EntityProducer)Player.Current.Entities.GetEntity(EntityDatabase.instance[11]);
            Tap(field.ViewGameObject);
            UIProduceInterface panel = Window<UIProduceInterface>();
            Assert.True(panel.IsOpened);
            // Dragging item 3 onto the field sows it: the 5 wheat of a fresh start drop to 4, and
            // the panel closes.
            Game.Drag(panel, 3, field.ViewGameObject);
            Assert.True(field.IsWorking());
            Assert.Equal(4, items.ItemCount(3));
            Assert.False(panel.IsOpened);

            EngineLoop.Run(31f);
            Tap(field.ViewGameObject);
            Assert.True(panel.IsOpened);
            // After 31 s the crop is ready, and dragging -1 harvests it: 4 becomes 6, so the
            // harvest gives 2.
            Game.Drag(panel, -1, field.ViewGameObject);
            Assert.Equal(6, items.ItemCount(3));

            Tap(Player.Current.Entities.GetEntity(EntityDatabase.instance[12]).ViewGameObject);
            Assert.True(Window<UIFactory>().IsOpened);
            Window<UIFactory>().Close();
            // The pen and the entity beside it are created in code, and one frame runs before the
            // pen's view can be tapped.
            EntityBase pen = EntityBase.Create(EntityDatabase.instance[13], new Vector3(8, 0, 8));
            EntityBase.Create(EntityDatabase.instance[14], new Vector3(8, 0, 9));
            EngineLoop.RunFrame(0.1f);
            Tap(pen.ViewGameObject);
            Assert.True(Window<UIFeedAnimalInterface>().IsOpened);
        }

        [Fact]
        public void AReadyHousesDropBubbleCollectsWhenTapped()
        {
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            EntityHouse house = Player.Current.Entities.GetEntity<EntityHouse>();
            Assert.Null(house.ViewGameObject.GetComponentInChildren<IconBubble>());
            // After 61 s the house shows a drop bubble; tapping it collects 10 coins and removes
            // the bubble.
            EngineLoop.Run(61f);
            int coins = Player.Current.Items.ItemCount(1);
            Tap(house.ViewGameObject.GetComponentInChildren<IconBubble>().gameObject);
            Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
            Assert.Null(house.ViewGameObject.GetComponentInChildren<IconBubble>());
        }

        [Fact]
        public void ATapOnAFallenLogOpensItsClearingPanel_WhereDraggingClearsIt()
        {
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            EntityClearable log = (EntityClearable)EntityBase.Create(EntityDatabase.instance[90], new Vector3(-8, 0, 0));
            Tap(log.ViewGameObject);
            // The first tap leaves the log with 1 life and opens its clearing panel.
            Assert.Equal(1, log.Lives);
            UIClearableObject panel = Window<UIClearableObject>();
            Assert.True(panel.IsOpened);
            foreach (ClearableObjectItem part in log.ViewGameObject.GetComponentsInChildren<ClearableObjectItem>())
            {
                // Each part is dragged for 1.1 s, and clearing every part removes the entity.
                Game.Drag(panel, -1, part.gameObject, 1.1f);
            }
            Assert.Null(Player.Current.Entities.GetEntity(EntityDatabase.instance[90]));
        }

        [Fact]
        public void AFrameRoundTheHouseHasTheHousesSize()
        {
            Game.NewStart();
            EntityHouse house = Player.Current.Entities.GetEntity<EntityHouse>();
            FloatingGUI.FrameShow(this, house);
            EngineLoop.RunFrame(0.1f);
            FloatingFrame frame = GUIManager.Canvas.transform.Find("guiPool").GetComponentInChildren<FloatingFrame>();
            // The House's 2x1x2 box standing on its place, as the screen shows it.
            Vector3[] corners = new Vector3[8];
            // Bits of i give the corners: x is -1 or 1, y is 0 or 1, z is -1 or 1, so i = 5 gives
            // (1, 1, -1), a 2x1x2 box around the house's position.
            for (int i = 0; i < 8; i++) corners[i] = house.ViewObjectWorldPosition + new Vector3(i % 2 * 2 - 1, i / 4, (i / 2 % 2) * 2 - 1);
            Rect box = frame.GetScreenBounds(corners);
            Assert.True(box.width > 0f);
            // The border takes the box's screen size, and the frame sits at the box's center.
            Assert.Equal(box.size, frame.transform.Find("Border").GetComponent<RectTransform>().sizeDelta);
            Assert.Equal(box.center, (Vector2)frame.transform.localPosition);
            // The frame was shown for this test object, so it is hidden with the same key.
            FloatingGUI.Hide(this);
        }
    }
}
