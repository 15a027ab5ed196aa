using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The camera's zooms for a portrait screen; the road edit window's buttons turned into a column and its price
        /// moved in portrait.
        /// </summary>
        static void AddOrientation(GameObject _root, UIRoadEditInterface _edit)
        {
            CameraForPortrait portrait = _root.transform.Find("Main Camera").gameObject.AddComponent<CameraForPortrait>();
            GameData.Set(portrait, "minZoomForPortrait", 6f);
            GameData.Set(portrait, "maxZoomForPortrait", 20f);
            GameData.Set(portrait, "ZoomClosePortrait", 0.1f);
            GameData.Set(portrait, "minZoomForLandscape", 4f);
            GameData.Set(portrait, "maxZoomForLandscape", 12f);
            GameData.Set(portrait, "ZoomCloselandscape", 0.1f);

            RotateInPortrait buttons = Ui<RotateInPortrait>(_edit.gameObject, "Buttons");
            buttons.portraitRotation = 90f;
            _edit.ConfirmButton.transform.SetParent(buttons.transform);
            _edit.CancelButton.transform.SetParent(buttons.transform);
            OrientationModifier modifier = _edit.gameObject.AddComponent<OrientationModifier>();
            modifier.landscapeSettings = new[] { new OrientationSettings { Object = _edit.PaymentText.gameObject, actionType = OrientationModifierType.Move, moveTo = new Vector2(0f, -300f) } };
            modifier.portraitSettings = new[] { new OrientationSettings { Object = _edit.PaymentText.gameObject, actionType = OrientationModifierType.Move, moveTo = new Vector2(0f, -560f) } };
        }

        /// <summary>
        /// The cow's view: its picture and the cow (a YardUnit with its collider, taking the taps on it) that wanders in a
        /// 2 × 2 box of its pen.
        /// </summary>
        static void AddCowView()
        {
            GameObject view = new GameObject("Cow view");
            view.SetActive(false);
            view.AddComponent<EntityView>();
            GameData.Set(view.AddComponent<HouseView>(), "TargetImage", Child(view, "Image").AddComponent<SpriteRenderer>());
            BoxCollider pen = Child(view, "Pen").AddComponent<BoxCollider>();
            pen.size = new Vector3(2f, 0f, 2f);
            pen.enabled = false;
            GameObject look = new GameObject("Cow look");
            look.AddComponent<UnitAppearance>().ScalingNode = look.transform;
            YardUnit cow = Child(view, "Cow").AddComponent<BoxCollider>().gameObject.AddComponent<YardUnit>();
            cow.AutomaticWalkTarget = pen.gameObject;
            cow.appearancePrefab = EngineLoop.MakePrefab(look).GetComponent<UnitAppearance>();
            EntityDatabase.instance[14].View = ViewPrefab(view);
        }

        /// <summary>
        /// The version updates of the town: 2.0 takes the fields off the map (their crops dropped beside them), 2.1 frees
        /// the box from x -12.5 to 9.5 and z -1 to 9 (the entities there go to storage, clickers and garbage go, entity 40
        /// stays; the road and footpath cells there are deleted, but the footpath cell at 9, 5). The box is no collider
        /// that takes taps.
        /// </summary>
        static void AddVersionUpdates(GameObject _root)
        {
            GameObject updates = Child(_root, "Town version updates");
            updates.AddComponent<VCRemoveEntities>().Packs = new[] { new VCRemoveEntities.VersionUpdateInfo { UpdateTo = new GameVersion(2), Categories = new[] { EntityCategory.Farm } } };
            VCFreeArea area = updates.AddComponent<VCFreeArea>();
            area.TargetVersion = new GameVersion(2, 1);
            area.Collider = updates.AddComponent<BoxCollider>();
            area.Collider.enabled = false;
            area.Collider.center = new Vector3(-1.5f, 0f, 4f);
            area.Collider.size = new Vector3(22f, 2f, 10f);
            area.EntitiesToIgnore = new ushort[] { 40 };
            area.PathToIgnore.Add(new Vector3(9f, 0f, 5f));
        }
    }
}
