using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class TapTests
    {
        /// <summary>A tap on the object, as the event system hands it to the camera.</summary>
        static void Tap(GameObject _pressed)
        {
            GameCamera.Instance.OnPointerClick(new PointerEventData(EventSystem.current) { pointerPressRaycast = new RaycastResult { gameObject = _pressed } });
            EngineLoop.RunFrame(0.1f);
        }

        [Fact]
        public void ATapOnAPortBoxLoadsIt()
        {
            Game.NewStart();
            Player.Current.Items.AddItem(3, 10, null, StatisticTag.NONE);
            EntityPort port = Player.Current.Entities.GetEntity<EntityPort>();
            Tap(port.ViewGameObject.GetComponentInChildren<PortBox>().gameObject);
            Assert.True(port.Requests[0].BaseQuest.IsComplete);
        }
    }
}
