using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The map camera (GameCamera on the main camera, looking down at the ground), the string table and the fonts
        /// swapped for Russian (their settings a scene root, as they outlive the scene), the world bubbles with their
        /// prefabs and icons, and under the GUI canvas the soaring text and the pointers (FloatingGUI with the "gui" pool
        /// of the hand, the arrow and the frame).
        /// </summary>
        static partial void AddPointers(GameObject _root)
        {
            GameObject camera = _root.transform.Find("Main Camera").gameObject;
            camera.transform.position = new Vector3(0f, 10f, -10f);
            camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            camera.AddComponent<GameCamera>();

            Resources.Register("Language", new TextAsset(GameData.Read("language.json")));
            LanguageFontSwapperSettings.SwapTarget swap = new LanguageFontSwapperSettings.SwapTarget { Source = new Font("Regular"), Target = new Font("Regular Cyrillic"), fontResize = 0.9f, spacingResize = 1.2f };
            GameData.Set(new GameObject("Language").AddComponent<LanguageFontSwapperSettings>(), "swappers",
                new[] { new LanguageFontSwapperSettings.SwapInfo { Code = LanguageCode.Russian, Swaps = new[] { swap } } });

            AddBubbles(Child(_root, "Bubbles").AddComponent<Bubbles>());

            GameObject canvas = _root.GetComponentInChildren<Canvas>(true).gameObject;
            SoaringText soaring = Ui<SoaringText>(canvas, "SoaringText");
            GameData.Set(soaring, "label", Ui<Text>(soaring.gameObject, "Label"));
            GameData.Set(soaring, "messages", new StringLocale[] { "Level_needed", "achievements_level", "clickers_back" });

            Ui<RectTransform>(canvas, "FloatingGUI").gameObject.AddComponent<FloatingGUI>();
            SpawnPool pool = Ui<RectTransform>(canvas, "guiPool").gameObject.AddComponent<SpawnPool>();
            pool.poolName = "gui";
            TutorialHand hand = Asset<Image>("FloatingHand", true).gameObject.AddComponent<TutorialHand>();
            TutorialArrow arrow = Asset<TutorialArrow>("FloatingArrow", true);
            Ui<Image>(arrow.gameObject, "Arrow");
            GameData.Set(arrow, "tweenerCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
            FloatingFrame frame = Asset<FloatingFrame>("FloatingFrame", true);
            GameData.Set(frame, "sizeTransform", Ui<Image>(frame.gameObject, "Border").rectTransform);
            GameData.Set(frame, "part", Ui<ParticleSystem>(frame.gameObject, "Sparks"));
            GameData.Set(frame, "arrowRotation", Ui<Image>(frame.gameObject, "Arrow").rectTransform);
            foreach (Component pointer in new Component[] { hand, arrow, frame })
            {
                pool.CreatePrefabPool(new PrefabPool(MakeAsset(pointer).transform) { preloadAmount = 0 });
            }
        }

        /// <summary>
        /// The bubble prefabs as Bubbles holds them, and the icon sprites in the order of the Icons enum.
        /// </summary>
        static void AddBubbles(Bubbles _bubbles)
        {
            _bubbles.BubbleIconPrefab = MakeAsset(IconBubblePrefab("Icon bubble", false));
            _bubbles.BubbleCustomButtonPrefab = MakeAsset(IconBubblePrefab("Custom bubble", false));
            _bubbles.BubbleButtonIconPrefab = MakeAsset(IconBubblePrefab("Button bubble", true));
            IconBubble drop = IconBubblePrefab("Drop bubble", false);
            drop.gameObject.AddComponent<Animator>();
            _bubbles.BubbleDropPrefab = MakeAsset(drop);

            ProgressBubble progress = Asset<ProgressBubble>("Progress bubble");
            GameData.Set(progress, "progress", Ui<Image>(progress.gameObject, "Fill"));
            _bubbles.BubbleProgressPrefab = MakeAsset(progress);
            TextBubble text = Asset<TextBubble>("Text bubble");
            GameData.Set(text, "textMesh", Ui<Text>(text.gameObject, "Text"));
            _bubbles.BubbleText = MakeAsset(text);
            AnimalBubble animal = Asset<AnimalBubble>("Animal bubble");
            GameData.Set(animal, "icon", Ui<Image>(animal.gameObject, "Icon"));
            _bubbles.AnimalBubble = MakeAsset(animal);

            _bubbles.CoinBubblePrefab = MakeAsset(Asset<CoinsBubble>("Coin bubble"));
            _bubbles.GoodsBubblePrefab = MakeAsset(Asset<CoinsBubble>("Goods bubble"));
            Bubble zzz = Asset<Bubble>("Zzz bubble");
            Child(zzz.gameObject, "Zzz").AddComponent<RandomAnimator>();
            _bubbles.ZzzBubblePrefab = MakeAsset(zzz);
            _bubbles.BubbleSmile = MakeAsset(Asset<Bubble>("Smile bubble"));
            _bubbles.BubbleClock = MakeAsset(Asset<Bubble>("Clock bubble"));
            _bubbles.BubbleShinePrefab = MakeAsset(Asset<SpriteRenderer>("Shine"));

            Icons[] icons = (Icons[])Enum.GetValues(typeof(Icons));
            _bubbles.Icons = Array.ConvertAll(icons, _icon => _icon.GetSprite());
        }

        /// <summary>An icon bubble with its icon on a child: a world sprite, or a GUI image on a button.</summary>
        static IconBubble IconBubblePrefab(string _name, bool _button)
        {
            IconBubble bubble = Asset<IconBubble>(_name);
            if (_button)
            {
                bubble.gameObject.AddComponent<Button>();
                GameData.Set(bubble, "iconGui", Ui<Image>(bubble.gameObject, "Icon"));
            }
            else
            {
                GameData.Set(bubble, "icon", Child(bubble.gameObject, "Icon").AddComponent<SpriteRenderer>());
            }
            return bubble;
        }

        /// <summary>An asset being made: an inactive object outside the scene, so that its parts don't wake yet.</summary>
        static T Asset<T>(string _name, bool _ui = false) where T : Component
        {
            GameObject go = _ui ? new GameObject(_name, typeof(RectTransform)) : new GameObject(_name);
            go.SetActive(false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>Makes the asset a prefab, active so that its copies are.</summary>
        static Transform MakeAsset(Component _asset)
        {
            EngineLoop.MakePrefab(_asset.gameObject).SetActive(true);
            return _asset.transform;
        }
    }
}
