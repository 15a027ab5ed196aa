/*
 * Covers the pointer layer: bubble groups over map objects, the item-progress bubble, floating GUI
 * elements owned by arbitrary objects, the floating frame, and camera drags of map objects.
 * Bubbles are placed on a node that Bubbles keeps per target transform, and the tests check
 * positions, visibility and deferred destruction on it, moving time with EngineLoop. FloatingGUI
 * keys each element by its owner object; one owner has at most one element, and elements come from
 * a "guiPool" object under the canvas, found through PoolItem. The camera test subscribes to
 * GameCamera's static drag events and compares a drag with and without an owner holding the
 * camera.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PointerTests
    {
        static Transform Cottage()
        {
            // Entity data 1's entity, the starting cottage; the bubble and frame tests use its
            // view transform as the target.
            return Player.Current.Entities.GetEntity(EntityDatabase.instance[1]).ViewObjectTransform;
        }

        [Fact]
        public void Bubbles_GroupsStandOnAnArcOverTheObjectAndTheOneBelowReturnsWhenTheTopOneHides()
        {
            Game.NewStart();
            Transform cottage = Cottage();
            bool tapped = false;
            // Two groups are shown on the same target; only the newest one stays active, and the
            // earlier icon is hidden beneath it.
            BubbleGroup icon = Bubbles.ShowIcon(cottage, Icons.ok, () => tapped = true);
            BubbleGroup three = Bubbles.ShowCustom(cottage, "Three", Bubbles.BIcon(Icons.ok), Bubbles.BCoin(), Bubbles.BIcon(Icons.cancel));
            EngineLoop.RunFrame(0.1f);

            Transform node = Bubbles.GetBubbleNode(cottage);
            // The node sits a fixed 2.65 above the target's origin, with the newest group as its
            // first child.
            Assert.Equal(new Vector3(0f, 2.65f, 0f), node.localPosition);
            Assert.Same(three.transform, node.GetChild(0));
            Assert.False(icon.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, three.bubbles[1].transform.localPosition);
            Vector3 left = three.bubbles[0].transform.localPosition, right = three.bubbles[2].transform.localPosition;
            // The side bubbles sit on an arc of radius 2, 20 degrees (π/9) from the middle: x =
            // -2·sin20° ≈ -0.684 and y = 2·(cos20° − 1) ≈ -0.121. The middle bubble stays at zero
            // and the right one mirrors the left.
            Assert.Equal(-2f * Mathf.Sin(Mathf.PI / 9), left.x, 4);
            Assert.Equal(2f * (Mathf.Cos(Mathf.PI / 9) - 1f), left.y, 4);
            Assert.Equal(new Vector3(-left.x, left.y, 0f), right);

            Bubbles.Hide(three);
            // Unity's overloaded == reports a destroyed object as null, so this checks that Hide
            // destroyed the group.
            Assert.True(three == null);
            Assert.True(icon.gameObject.activeSelf);
            // The click goes through the EventSystem's pointer-click handler, as a real tap would,
            // and runs the icon's callback.
            ExecuteEvents.Execute(icon.bubbles[0].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.True(tapped);

            // The confirm group is made once with its confirm and cancel buttons, raised above the others, and hides after its delay.
            var pressed = new System.Collections.Generic.List<string>();
            BubbleGroup confirm = Bubbles.ShowConfirm(cottage, () => pressed.Add("ok"), () => pressed.Add("cancel"), null);
            // A second ShowConfirm on the same target returns the existing group and keeps its
            // first callbacks, which is why both taps below record "ok" and "cancel".
            Assert.Same(confirm, Bubbles.ShowConfirm(cottage, null, null, null));
            Bubbles.GetConfirmBubble(cottage).GetComponent<IconBubble>().OnTap();
            Bubbles.GetCancelBubble(cottage).GetComponent<IconBubble>().OnTap();
            Assert.Equal(new[] { "ok", "cancel" }, pressed);
            Assert.Equal(1.15f, confirm.transform.localPosition.y, 4);
            Bubbles.Hide(confirm, 0.5f);
            // With a 0.5 second delay the group still exists at 0.3 seconds and is gone at 0.6;
            // after that the icon below shows again.
            EngineLoop.Run(0.3f);
            Assert.False(confirm == null);
            EngineLoop.Run(0.3f);
            Assert.True(confirm == null);
            Assert.True(icon.gameObject.activeSelf);

            // A timed icon goes by itself; HideAll with its delay empties the node after a frame.
            BubbleGroup timed = Bubbles.ShowIcon(cottage, Icons.wip, 1f);
            // Right after the call both remaining groups are still children of the node; they are
            // gone once two frames have run.
            Bubbles.HideAll(cottage, true);
            Assert.Equal(2, node.childCount);
            EngineLoop.RunFrame(0.1f);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(0, node.childCount);
        }

        [Fact]
        public void ItemProgressBubble_ShowsOwnedOverRequiredAndFollowsTheItems()
        {
            Game.NewStart();
            GameObject prefab = new GameObject("Item progress");
            ItemProgressBubble progress = prefab.AddComponent<ItemProgressBubble>();
            progress.CountText = GameObjectWith<Text>(prefab);
            progress.ItemImage = GameObjectWith<SpriteRenderer>(prefab);
            // The prefab holds the bubble with a Text child for the count and a SpriteRenderer
            // child for the item.
            EngineLoop.MakePrefab(prefab);

            ItemProgressBubble bubble = (ItemProgressBubble)Bubbles.BPrefab(prefab);
            Bubbles.ShowCustom(Cottage(), bubble);
            bool tapped = false;
            // Init asks for 3 of item 5, of which a new player has none, so the bubble shows "0/3"
            // in the bad colour.
            bubble.Init(new Item(5, 3), () => tapped = true);
            Assert.Equal("0/3", bubble.CountText.text);
            Assert.Equal(GUIItem.BadColor, bubble.CountText.color);

            // Adding the items updates the text and colour without another Init, so the bubble
            // follows the player's items by itself.
            Player.Current.Items.AddItem(5, 3, null, StatisticTag.Reward);
            Assert.Equal("3/3", bubble.CountText.text);
            Assert.Equal(GUIItem.GoodColor, bubble.CountText.color);
            bubble.OnTap();
            Assert.True(tapped);
        }

        /// <summary>
        /// Creates a child named after the component type and returns the added component, to fill
        /// the bubble's fields.
        /// </summary>
        static T GameObjectWith<T>(GameObject _parent) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.SetParent(_parent.transform);
            return go.AddComponent<T>();
        }

        [Fact]
        public void FloatingGUI_ShowsOneElementPerOwnerOverItsTargetAndHidesIt()
        {
            Game.NewStart();
            Transform cottage = Cottage();
            // Plain objects serve as owners; FloatingGUI tells them apart only by identity.
            object tutorial = new object(), quest = new object();

            FloatingGUI.HandBegin(tutorial, cottage);
            EngineLoop.RunFrame(0.1f);
            // The element is looked up under the canvas's "guiPool"; passing true includes
            // inactive ones, so the test can see an element that is hidden.
            TutorialHand hand = PoolItem<TutorialHand>();
            Assert.True(hand.gameObject.activeSelf);
            Assert.Same(cottage, FloatingGUI.GetTarget(tutorial));

            // While the hand leads, another owner's arrow waits hidden; the owner's next element replaces its hand.
            FloatingGUI.ArrowShow(quest, cottage, Vector3.up);
            TutorialArrow arrow = PoolItem<TutorialArrow>();
            Assert.False(arrow.gameObject.activeSelf);
            // The same owner showing an arrow replaces its hand, which is hidden; both owners
            // still have an element.
            FloatingGUI.ArrowShow(tutorial, cottage, Vector3.up);
            Assert.False(hand.gameObject.activeSelf);
            Assert.True(FloatingGUI.DoesExists(tutorial) && FloatingGUI.DoesExists(quest));

            // An owner destroyed without hiding its element loses it at the next check.
            GameObject owner = new GameObject("Owner");
            FloatingGUI.ArrowShow(owner, cottage, Vector3.up);
            // DestroyImmediate makes the owner count as destroyed at once, so CheckUnused can drop
            // its element without waiting a frame.
            UnityEngine.Object.DestroyImmediate(owner);
            FloatingGUI.CheckUnused();
            Assert.False(FloatingGUI.DoesExists(owner));

            FloatingGUI.Hide(tutorial);
            FloatingGUI.Hide(quest);
            Assert.False(FloatingGUI.DoesExists(tutorial) || FloatingGUI.DoesExists(quest));
            // Inactive children are left out here, so hidden elements still in the pool do not
            // count.
            Assert.Empty(GUIManager.Canvas.GetComponentsInChildren<FloatingElement>());
        }

        [Fact]
        public void FloatingFrame_SizesItselfToTheTargetWithItsPadding()
        {
            Game.NewStart();
            RectTransform button = (RectTransform)new GameObject("Button", typeof(RectTransform)).transform;
            button.SetParent(GUIManager.Canvas.transform, false);
            button.sizeDelta = new Vector2(3f, 2f);
            button.localPosition = new Vector3(1f, 1f, 0f);

            // Reading the padding as left, bottom, right and top fits all four checks: width 3 +
            // 0.5 + 1.5 = 5, height 2 + 0 + 1 = 3, x = 1 + (1.5 − 0.5)/2 = 1.5, y = 1 + (1 − 0)/2
            // = 1.5.
            FloatingGUI.FrameShow(null, button, Vector3.zero, new Vector4(0.5f, 0f, 1.5f, 1f));
            EngineLoop.RunFrame(0.1f);
            FloatingFrame frame = PoolItem<FloatingFrame>();
            RectTransform border = (RectTransform)frame.transform.Find("Border");
            Assert.Equal(5f, border.sizeDelta.x, 3);
            Assert.Equal(3f, border.sizeDelta.y, 3);
            Assert.Equal(1.5f, frame.transform.localPosition.x, 3);
            Assert.Equal(1.5f, frame.transform.localPosition.y, 3);

            // The frame was shown with a null owner, and hiding GameCamera.Instance's element
            // hides it.
            FloatingGUI.Hide(GameCamera.Instance);
            Assert.False(frame.gameObject.activeSelf);
        }

        [Fact]
        public void GameCamera_DragsAMapObjectCellByCellUnlessAnOwnerHoldsTheCamera()
        {
            Game.NewStart();
            EntityBase cottage = Player.Current.Entities.GetEntity(EntityDatabase.instance[1]);
            GameCamera camera = GameCamera.Instance;
            int steps = 0;
            MapObject dropped = null;
            Action<MapObject> onStep = _map => steps++, onDrop = _map => dropped = _map;
            GameCamera.OnDragCellProgress += onStep;
            GameCamera.OnDragEnd += onDrop;
            Action drag = () =>
            {
                // The drag starts on the cottage's view object through the press raycast, so the
                // camera treats it as a drag of that map object.
                PointerEventData data = new PointerEventData(EventSystem.current) { pointerPressRaycast = new RaycastResult { gameObject = cottage.ViewGameObject } };
                camera.OnBeginDrag(data);
                // The pointer moves from world (4, 0, 4) to (6.2, 0, 3.9); snapped to cells this
                // is one step along x, to (6, 0, 4).
                data.position = camera.Camera.WorldToScreenPoint(new Vector3(6.2f, 0f, 3.9f));
                data.delta = data.position - (Vector2)camera.Camera.WorldToScreenPoint(new Vector3(4f, 0f, 4f));
                camera.OnDrag(data);
                camera.OnEndDrag(data);
            };

            object window = new object();
            // While an owner holds the camera, the drag moves neither the cottage nor the camera
            // and raises no drop event.
            GameCamera.Allow(window, GameCamera.Restrictions.None, null, new GameObject("Window"));
            Vector3 from = camera.transform.position;
            drag();
            Assert.Equal(new Vector3(4f, 0f, 4f), cottage.ViewObjectWorldPosition);
            Assert.Equal(from, camera.transform.position);
            Assert.Null(dropped);

            GameCamera.Disallow(window);
            drag();
            GameCamera.OnDragCellProgress -= onStep;
            GameCamera.OnDragEnd -= onDrop;
            Assert.Equal(new Vector3(6f, 0f, 4f), cottage.ViewObjectWorldPosition);
            // The second drag moves the cottage one cell, raises one step event, and reports the
            // cottage's MapObject as dropped.
            Assert.Equal(1, steps);
            Assert.Same(cottage.GetComponent<MapObject>(), dropped);
        }

        static T PoolItem<T>() where T : Component
        {
            // The true flag includes inactive components, so pooled elements are found even while
            // hidden.
            return GUIManager.Canvas.transform.Find("guiPool").GetComponentInChildren<T>(true);
        }
    }
}
