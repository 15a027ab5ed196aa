/*
 * Checks UI mesh effects, layout groups, sorting components, animation helpers, timeline tracks,
 * and the sound and scene helpers against hand-worked values. Quad builds a 100 by 100 four-vertex
 * quad, Modified runs one effect's ModifyMesh over a fresh quad, Vert reads a vertex back, and
 * Effect puts an effect beside an Image on a new UI object. Each test starts from Game.NewStart
 * and adds its objects under the returned scene. It advances time through EngineLoop where the
 * components need it, and writes private fields through GameData.Set.
 */
using Example;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    public class VisualTests
    {
        /// <summary>
        /// Creates a RectTransform object under the given parent and sizes it, 100 by 100 unless
        /// told otherwise.
        /// </summary>
        static GameObject Ui(string _name, Transform _parent, float _width = 100f, float _height = 100f)
        {
            GameObject go = new GameObject(_name, typeof(RectTransform));
            go.transform.SetParent(_parent);
            ((RectTransform)go.transform).sizeDelta = new Vector2(_width, _height);
            return go;
        }

        /// <summary>A 100x100 quad from (0,0), as Image builds it; uv from (0,0) to (1,1).</summary>
        static VertexHelper Quad()
        {
            VertexHelper vh = new VertexHelper();
            vh.AddVert(new Vector3(0f, 0f), Color.white, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(0f, 100f), Color.white, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(100f, 100f), Color.white, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(100f, 0f), Color.white, new Vector2(1f, 0f));
            // The two triangles 0-1-2 and 2-3-0 cover the square. Vertex 0 is bottom-left, 1
            // top-left, 2 top-right and 3 bottom-right, and the tests index vertices by this
            // order.
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
            return vh;
        }

        /// <summary>
        /// Every call starts from a fresh quad, so effects never stack from one assertion to the
        /// next.
        /// </summary>
        static VertexHelper Modified<T>(T _effect) where T : BaseMeshEffect
        {
            VertexHelper vh = Quad();
            _effect.ModifyMesh(vh);
            return vh;
        }

        static UIVertex Vert(VertexHelper _vh, int _i)
        {
            UIVertex v = new UIVertex();
            _vh.PopulateUIVertex(ref v, _i);
            return v;
        }

        /// <summary>
        /// The Image is added before the effect, so the effect sits on an object that already has a
        /// graphic.
        /// </summary>
        static T Effect<T>(GameObject _scene) where T : BaseMeshEffect
        {
            GameObject go = Ui(typeof(T).Name, _scene.transform);
            go.AddComponent<Image>();
            return go.AddComponent<T>();
        }

        [Fact]
        public void MeshEffects_TintBendTurnAndRepackTheQuad()
        {
            GameObject scene = Game.NewStart();

            Gradient gradient = Effect<Gradient>(scene);
            // Vertex 0 at the bottom must come out full blue, and vertex 1 at the top full red.
            gradient.topColor = new Color(1f, 0f, 0f);
            gradient.bottomColor = new Color(0f, 0f, 1f);
            VertexHelper vh = Modified(gradient);
            Assert.Equal(255, Vert(vh, 0).color.b);
            Assert.Equal(255, Vert(vh, 1).color.r);

            Gradient2 gradient2 = Effect<Gradient2>(scene);
            // Horizontally, the left vertex 1 must have no red and the right vertex 2 full red.
            gradient2.GradientType = Gradient2.Type.Horizontal;
            vh = Modified(gradient2);
            Assert.Equal(0, Vert(vh, 1).color.r);
            Assert.Equal(255, Vert(vh, 2).color.r);

            // With its default settings, Radios bends the quad. The bottom-left vertex ends at
            // 15·sin(1.6) in y and the bottom-right at 15·sin(-0.4), angles 2.0 apart.
            vh = Modified(Effect<Radios>(scene));
            Assert.Equal(15f * Mathf.Sin(1.6f), Vert(vh, 0).position.y, 3);
            Assert.Equal(15f * Mathf.Sin(-0.4f), Vert(vh, 3).position.y, 3);

            RotateUV rotate = Effect<RotateUV>(scene);
            // The private angle is set to 90. Vertex 3, with uv (1, 0), ends at 0.5 + 0.5·cos 45°
            // ≈ 0.854 in both u and v.
            GameData.Set(rotate, "angle", 90f);
            vh = Modified(rotate);
            Assert.Equal(0.5f + 0.5f * Mathf.Cos(Mathf.PI / 4f), Vert(vh, 3).uv0.x, 3);
            Assert.Equal(0.5f + 0.5f * Mathf.Sin(Mathf.PI / 4f), Vert(vh, 3).uv0.y, 3);

            // A packed 64 px sprite in a 200x100 rect keeping its aspect: its own mesh, 100x100 in the middle.
            Sprite sprite = Sprite.Create(new Texture2D(256, 256), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
            // Two private sprite fields are set so the sprite reads as tightly packed.
            GameData.Set(sprite, "m_Packed", true);
            GameData.Set(sprite, "m_PackingMode", SpritePackingMode.Tight);
            TightImage tight = Effect<TightImage>(scene);
            ((RectTransform)tight.transform).sizeDelta = new Vector2(200f, 100f);
            Image image = tight.GetComponent<Image>();
            image.sprite = sprite;
            image.preserveAspect = true;
            GameData.Set(tight, "spriteHolder", image);
            vh = Modified(tight);
            // Keeping a square aspect inside a 200 by 100 rect gives a 100 by 100 area centred on
            // the origin, with corners at (-50, -50) and (50, 50). The top-right uv is 64/256 =
            // 0.25.
            Assert.Equal(new Vector3(-50f, -50f), Vert(vh, 0).position);
            Assert.Equal(new Vector3(50f, 50f), Vert(vh, 2).position);
            Assert.Equal(new Vector2(0.25f, 0.25f), Vert(vh, 2).uv0);

            // Fill: the 100 px image inside a 200 px border, Borders 1: strips reach 75 past the border, with the edge UVs.
            Fill fill = Effect<Fill>(scene);
            fill.OwnerImage = fill.GetComponent<Image>();
            fill.OwnerImage.sprite = Sprite.Create(new Texture2D(256, 256), new Rect(64f, 64f, 64f, 64f), new Vector2(0.5f, 0.5f));
            fill.Border = (RectTransform)Ui("Border", scene.transform, 200f, 200f).transform;
            fill.Borders = 1f;
            vh = Modified(fill);
            // The quad's own 4 vertices plus 8 strips of 4 vertices each.
            Assert.Equal(4 + 8 * 4, vh.currentVertCount);
            // The first strip's corner sits at x = -175, which is the 200 px border's half-width
            // of 100 plus 75. Its uv is (64 + 0.5) / 256, half a texel inside the sprite rect.
            Assert.Equal(new Vector3(-175f, -50f), Vert(vh, 4).position);
            Assert.Equal(new Vector2(64.5f / 256f, 64.5f / 256f), Vert(vh, 4).uv0);
        }

        [Fact]
        public void Layouts_PinTileAndCurveTheirChildren()
        {
            GameObject scene = Game.NewStart();

            GameObject points = Ui("Points", scene.transform);
            RectTransform[] positions = { (RectTransform)Ui("P0", points.transform).transform, (RectTransform)Ui("P1", points.transform).transform };
            positions[0].position = new Vector3(10f, 20f, 0f);
            positions[1].position = new Vector3(30f, 40f, 0f);
            GameObject slots = Ui("Slots", scene.transform, 300f, 100f);
            Transform[] pinned = { Ui("A", slots.transform).transform, Ui("B", slots.transform).transform, Ui("C", slots.transform).transform };
            // The group takes the two P transforms. A must land on P0 and C on P1.
            slots.AddComponent<FixedLayoutGroup>().Positions = positions;

            // Tiles of 45 px: 300 - 200 preferred leaves 2.22 tiles, rounded to 2 for the flexible child.
            GameObject bar = Ui("Bar", scene.transform, 300f, 40f);
            LayoutElement left = Ui("Left", bar.transform).AddComponent<LayoutElement>();
            left.preferredWidth = 100f;
            LayoutElement middle = Ui("Middle", bar.transform).AddComponent<LayoutElement>();
            middle.preferredWidth = 100f;
            middle.flexibleWidth = 1f;
            bar.AddComponent<TiledLayoutGroup>();

            GameObject hand = Ui("Hand", scene.transform, 300f, 100f);
            RectTransform[] cards = new RectTransform[3];
            for (int i = 0; i < 3; i++) cards[i] = (RectTransform)Ui("Card" + i, hand.transform, 50f, 50f).transform;
            // The hand stays inactive while CurvedLayout is added and child control is turned off,
            // so the first layout runs with these settings.
            hand.SetActive(false);
            CurvedLayout curved = hand.AddComponent<CurvedLayout>();
            curved.CurveOffset = new Vector3(10f, 0f, 0f);
            curved.Rotation = 5f;
            curved.childForceExpandWidth = false;
            curved.childForceExpandHeight = false;
            GameData.Set(curved, "m_ChildControlWidth", false);
            GameData.Set(curved, "m_ChildControlHeight", false);
            hand.SetActive(true);
            EngineLoop.RunFrame(0.1f);

            Assert.Equal(positions[0].position, pinned[0].position);
            Assert.Equal(positions[1].position, pinned[2].position);
            // After the two 45 px tiles, 10 px remain and are split 5 to each child: 100 + 5 = 105
            // and 105 + 90 = 195, which add up to 300.
            Assert.Equal(105f, ((RectTransform)left.transform).sizeDelta.x, 3);
            Assert.Equal(105f + 2 * 45f, ((RectTransform)middle.transform).sizeDelta.x, 3);
            // The ends bow back by 15 and the middle out by 15, turned 15 degrees either way.
            Assert.Equal(25f - 15f, cards[0].anchoredPosition.x, 3);
            Assert.Equal(75f + 15f, cards[1].anchoredPosition.x, 3);
            Assert.Equal(125f - 15f, cards[2].anchoredPosition.x, 3);
            Assert.Equal(Mathf.Sin(15f * Mathf.Deg2Rad), (cards[0].localRotation * Vector3.right).y, 3);
            Assert.Equal(-Mathf.Sin(15f * Mathf.Deg2Rad), (cards[2].localRotation * Vector3.right).y, 3);

            TiledLayoutElement stripe = Ui("Stripe", scene.transform).AddComponent<TiledLayoutElement>();
            stripe.flexibleWidth = 1f;
            ((RectTransform)bar.transform).sizeDelta = new Vector2(290f, 40f);
            GameData.Set(stripe, "parent", bar.transform);
            // The stripe's private parent is set to the bar, now 290 wide. 290 / 45 ≈ 6.4 whole
            // tiles, and 6 × 45 = 270.
            Assert.Equal(270f, stripe.minWidth);
        }

        [Fact]
        public void Sorters_OrderByDepthOrByTheAnimatedValue()
        {
            GameObject scene = Game.NewStart();
            // Identity rotation on the camera makes local z the depth axis.
            Camera.main.transform.rotation = Quaternion.identity;

            GameObject house = GameScene.Child(scene, "House");
            SpriteRenderer front = GameScene.Child(house, "Front").AddComponent<SpriteRenderer>();
            // Front at z -0.01 must get order 10, and back at 0.02 order -20, so order works out
            // to -1000 times z.
            front.transform.localPosition = new Vector3(0f, 0f, -0.01f);
            SpriteRenderer back = GameScene.Child(house, "Back").AddComponent<SpriteRenderer>();
            back.transform.localPosition = new Vector3(0f, 0f, 0.02f);
            house.AddComponent<SpriteSorter>();

            GameObject street = GameScene.Child(scene, "Street");
            SortingGroup near = GameScene.Child(street, "Near").AddComponent<SortingGroup>();
            // By the same rule, z = -0.25 gives order 250.
            near.transform.localPosition = new Vector3(0f, 0f, -0.25f);
            street.AddComponent<SortingGroupSorter>();

            SpriteRenderer flag = GameScene.Child(scene, "Flag").AddComponent<SpriteRenderer>();
            AnimatableSortingOrder animated = flag.gameObject.AddComponent<AnimatableSortingOrder>();
            // A layer value of 7.9 must apply as sorting order 7.
            animated.sortingLayer = 7.9f;
            EngineLoop.Run(0.6f);

            Assert.Equal(10, front.sortingOrder);
            Assert.Equal(-20, back.sortingOrder);
            Assert.Equal(250, near.sortingOrder);
            // The street itself must carry a SortingGroup, although the test adds one only to its
            // child.
            Assert.NotNull(street.GetComponent<SortingGroup>());
            Assert.Equal(7, flag.sortingOrder);
        }

        static Animator AnimatorOf(GameObject _go)
        {
            // Writes two clips named idle and open into the controller's private clip list, then
            // attaches the controller to a new Animator.
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            GameData.Set(controller, "m_Clips", new System.Collections.Generic.List<AnimationClip> { new AnimationClip { name = "idle" }, new AnimationClip { name = "open" } });
            Animator animator = _go.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        [Fact]
        public void AnimationHelpers_ResetRandomiseAndMoveParticles()
        {
            GameObject scene = Game.NewStart();

            // Resetter: the door's pose, the parameters and the state go back to the start after a disable.
            GameObject gate = GameScene.Child(scene, "Gate");
            Transform door = GameScene.Child(gate, "Door").transform;
            Animator gateAnimator = AnimatorOf(gate);
            gate.AddComponent<AnimatorResetter>().Animator = gateAnimator;
            // The bool, the state and the door pose are all changed before a disable and enable.
            // After a frame, all three must be back at their start.
            gateAnimator.SetBool("open", true);
            gateAnimator.Play("open");
            door.localPosition = Vector3.up;
            EngineLoop.RunFrame(0.1f);
            gate.SetActive(false);
            gate.SetActive(true);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(Vector3.zero, door.localPosition);
            Assert.False(gateAnimator.GetBool(Animator.StringToHash("open")));
            Assert.True(gateAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"));

            GameObject trees = GameScene.Child(scene, "Trees");
            // The trees stay inactive while the randomizer, the trigger and RandomAnimator are
            // set, so their enable runs with this setup.
            trees.SetActive(false);
            Animator tree = AnimatorOf(trees);
            AnimationsRandomize randomize = trees.AddComponent<AnimationsRandomize>();
            randomize.Mecanim = new[] { tree };
            randomize.Legacy = new Animation[0];
            randomize.SpeedRange = new Vector2(0.5f, 0.6f);
            tree.SetTrigger("switch");
            RandomAnimator random = trees.AddComponent<RandomAnimator>();
            random.TriggerInterval = 1f;
            trees.SetActive(true);
            Assert.InRange(tree.speed, 0.5f, 0.6f);
            // The pending trigger is cleared and the random value noted. Over 4.1 s with a 1 s
            // interval, the trigger must be set again and the value must change.
            tree.ResetTrigger(Animator.StringToHash("switch"));
            float first = tree.GetFloat(Animator.StringToHash("random"));
            EngineLoop.Run(4.1f);
            Assert.True(tree.GetBool(Animator.StringToHash("switch")));
            Assert.NotEqual(first, tree.GetFloat(Animator.StringToHash("random")));

            // A thrown coin: up, down, bounces off the floor, fades over the last quarter of its life and goes.
            GameObject coin = GameScene.Child(scene, "Coin");
            coin.SetActive(false);
            coin.transform.position = new Vector3(0f, 0.5f, 0f);
            SpriteRenderer coinSprite = GameScene.Child(coin, "Sprite").AddComponent<SpriteRenderer>();
            ObjectParticle particle = coin.AddComponent<ObjectParticle>();
            particle.Life = 2f;
            // From y 0.5, at 2 units per second upward with gravity -10, y = 0.5 + 2t - 5t². It is
            // higher at 0.1 s, reaches 0 near 0.57 s, and by 0.7 s has bounced, so its speed
            // points up again.
            particle.Speed = new Vector3(0f, 2f, 0f);
            particle.Gravity = new Vector3(0f, -10f, 0f);
            particle.UseBounce = true;
            coin.SetActive(true);
            EngineLoop.Run(0.1f);
            Assert.True(coin.transform.position.y > 0.5f);
            EngineLoop.Run(0.6f);
            Assert.True(particle.Speed.y > 0f && coin.transform.position.y < 0.5f);
            // At 1.75 s of a 2 s life, the coin is halfway through the fade that starts at 1.5 s.
            // At 2.15 s it must be destroyed.
            EngineLoop.Run(1.05f);
            Assert.InRange(coinSprite.color.a, 0.2f, 0.8f);
            EngineLoop.Run(0.4f);
            Assert.True(coin == null);

            // Fireworks, asked for after the level's first 5 seconds: one more every 0.2 s, all gone 5 s after the last.
            GameObject show = GameScene.Child(scene, "Fireworks");
            FestivalFireworks fireworks = show.AddComponent<FestivalFireworks>();
            fireworks.fireworkPrefab = new[] { EngineLoop.MakePrefab(new GameObject("Rocket")).transform };
            fireworks.fireworkCount = 3;
            FestivalFireworks.Play();
            // Play spawns one firework at once and one more after 0.2 s.
            Assert.Equal(1, show.transform.childCount);
            EngineLoop.RunFrame(0.2f);
            Assert.Equal(2, show.transform.childCount);
            // Asked again during the show: one show goes on, with the same fireworks.
            FestivalFireworks.Play();
            EngineLoop.Run(5.5f);
            // There are 3 in all, the fireworkCount, and once they are gone the show object is
            // inactive.
            Assert.Equal(3, show.transform.childCount);
            Assert.False(show.activeSelf);
        }

        [Fact]
        public void TimelineBgmTrack_MixesTheMusicVolumeByTheClipWeights()
        {
            GameObject scene = Game.NewStart();
            AudioController.PlayMusic("theme");
            PlayableGraph graph = PlayableGraph.Create();
            TimelineBGMVolumeTrack track = ScriptableObject.CreateInstance<TimelineBGMVolumeTrack>();
            var mixer = (ScriptPlayable<TimelineBGMVolumeMixerPlayable>)track.CreateTrackMixer(graph, scene, 2);
            float[] volumes = { 0.2f, 0.6f };
            for (int i = 0; i < 2; i++)
            {
                TimelineBGMVolumeAsset clip = ScriptableObject.CreateInstance<TimelineBGMVolumeAsset>();
                clip.Volume = volumes[i];
                graph.Connect(clip.CreatePlayable(graph, scene), 0, mixer, i);
            }

            // One clip half in: halfway between full volume and its own.
            mixer.SetInputWeight(0, 0.5f);
            mixer.GetBehaviour().ProcessFrame(mixer, new FrameData(), null);
            Assert.Equal(0.55f, AudioController.GetCurrentMusic().volume, 4);

            // Two clips crossing: their blend.
            mixer.SetInputWeight(1, 0.5f);
            mixer.GetBehaviour().ProcessFrame(mixer, new FrameData(), null);
            Assert.Equal(0.4f, AudioController.GetCurrentMusic().volume, 4);
        }

        [Fact]
        public void TimelineCameraTrack_SyncsTheGameCameraByWeight()
        {
            GameObject scene = Game.NewStart();
            GameCamera game = GameCamera.Instance;
            game.transform.position = Vector3.zero;
            game.Camera.orthographicSize = 4f;
            Camera target = new GameObject("Shot").AddComponent<Camera>();
            target.transform.position = new Vector3(10f, 0f, 0f);
            target.orthographicSize = 8f;

            PlayableGraph graph = PlayableGraph.Create();
            TimelineCameraTrack track = ScriptableObject.CreateInstance<TimelineCameraTrack>();
            Playable mixer = track.CreateTrackMixer(graph, scene, 1);
            TimelineCameraAsset clip = ScriptableObject.CreateInstance<TimelineCameraAsset>();
            // The clip's exposed camera defaults to the shot camera.
            clip.TargetCamera.defaultValue = target;
            graph.Connect(clip.CreatePlayable(graph, scene), 0, mixer, 0);
            mixer.SetInputWeight(0, 0.5f);

            // At time 0 the camera stays; then it moves halfway by the clip's weight.
            graph.Evaluate(0f);
            Assert.Equal(4f, game.Camera.orthographicSize);
            // Half weight moves the camera halfway: x from 0 to 10 gives 5, and size from 4 to 8
            // gives 6.
            graph.Evaluate(0.1f);
            Assert.Equal(5f, game.transform.position.x, 4);
            Assert.Equal(6f, game.Camera.orthographicSize, 4);
        }

        [Fact]
        public void Sounds_AskTheAudioOnlyWhenAllowed_AndScenesLoadOnce()
        {
            GameObject scene = Game.NewStart();
            AudioController.ClearPlayed();

            GameObject door = GameScene.Child(scene, "Door");
            door.AddComponent<PlaySoundOnStart>().audioID = "door";
            door.GetComponent<PlaySoundOnStart>().PlayOnStart = true;
            door.AddComponent<PlayMusicOnStart>().audioID = "theme";
            SoundEventHandler handler = door.AddComponent<SoundEventHandler>();
            // One frame runs Start, which plays the door sound and then the music, in that order.
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(new[] { "door", "theme" }, AudioController.Played);
            Assert.NotNull(AudioController.GetCurrentMusic());

            handler.playSound("click");
            // With the sfx pref at 0, the clack is not played, so click stays last. The pref is
            // set back to 1 because PlayerPrefs outlive the test.
            PlayerPrefs.SetInt("sfx", 0);
            handler.playSound("clack");
            PlayerPrefs.SetInt("sfx", 1);
            Assert.Equal("click", AudioController.Played[AudioController.Played.Count - 1]);

            int loads = 0;
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> count = (_s, _m) => loads++;
            SceneManager.sceneLoaded += count;
            GameObject loader = GameScene.Child(scene, "Loader");
            // The loader stays inactive while its scene list is set, so its enable sees both
            // entries.
            loader.SetActive(false);
            // Two entries for Town, one of them async, plus a second loader cloned from this one,
            // must still load the scene only once.
            loader.AddComponent<SceneAddLoader>().Scenes = new[] { new SceneAddLoader.LoadInfo { Name = "Town" }, new SceneAddLoader.LoadInfo { Name = "Town", IsAsync = true } };
            loader.SetActive(true);
            Object.Instantiate(loader);
            EngineLoop.RunFrame(0.1f);
            // Unsubscribing before the assert keeps the counter out of later tests.
            SceneManager.sceneLoaded -= count;
            Assert.Equal(1, loads);
        }
    }
}
