/*
 * Creates bubbles and stacks them above scene objects. Static factory methods clone prefabs held
 * by one Bubbles component, and ShowCustom lays the clones out on an arc inside a new BubbleGroup,
 * under a "bubble node" child of the target transform. The groups on a node form a stack with the
 * newest at child index 0: showing a group deactivates the one on top, and hiding a group
 * reactivates the one below it. Named groups can be found again with Get and removed at once,
 * after a delay, or when the node raises OnHidden. BubbleButton passes clicks to an action or to
 * the nearest MapObject.
 */
using JetBrains.Annotations;
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Awake also runs in the editor, so the static instance is set there too. Each static member reads
/// instance, so this component must have woken before any call; if several exist, the last one to
/// wake wins.
/// </summary>
[ExecuteInEditMode]
public class Bubbles : MonoBehaviour {

    private const float bubbleRadius = 2.0f;

    /// <summary>
    /// The angular step between neighbouring bubbles on the arc: π/9 rad, which is 20°.
    /// </summary>
    [Tooltip("Bubble arc angle in radians")]
    private const float bubbleSpacing = Mathf.PI / 9;

    private static Bubbles instance;

    [Header("Prefabs")]
    [Tooltip("Префаб типа IconBubble, содержащий иконку внутри кнопки")]
    public Transform BubbleIconPrefab;
    [Tooltip("Префаб типа ProgressBubble, содержащий прогрессбар")]
    public Transform BubbleProgressPrefab;
    [Tooltip("Префаб типа IconBubble, содержащий иконку в качестве кнопки")]
    public Transform BubbleCustomButtonPrefab;
    [Tooltip("Префаб типа IconBubble, содержащий иконку на кнопке")]
    public Transform BubbleButtonIconPrefab;
    [Tooltip("Префаб типа CoinsBubble, содержащий анимацию вращающейся монетки")]
    public Transform CoinBubblePrefab;
    [Tooltip("Префаб типа CoinsBubble, содержащий анимацию вращающейся коробки")]
    public Transform GoodsBubblePrefab;
    [Tooltip("Префаб типа CoinsBubble, содержащий анимацию Zzz")]
    public Transform ZzzBubblePrefab;
    [Tooltip("Префаб со смайлом моба")]
    public Transform BubbleSmile;
    [Tooltip("Префаб со свечением")]
    public Transform BubbleShinePrefab;
    [Tooltip("Префаб с текстом")]
    public Transform BubbleText;
    [Tooltip("Префаб с дропом производства")]
    public Transform BubbleDropPrefab;
    [Tooltip("Префаб часов")]
    public Transform BubbleClock;
    [Tooltip("Бабл для животных")]
    public Transform AnimalBubble;

    /// <summary>
    /// Indexed by the byte value of an Icons enum member in GetSprite, so the array must be filled
    /// in enum order.
    /// </summary>
    [HideInInspector]
    public Sprite[] Icons = new Sprite[0];

    public static Bubble BClock() {
        // Like the other factories, this returns an unparented clone; ShowCustom parents and
        // places it.
        var bubble = MakeBubble<Bubble>(instance.BubbleClock);
        return bubble;
    }

    public static TextBubble BText(float bonus) {
        var bubble = MakeBubble<TextBubble>(instance.BubbleText);
        bubble.Set(bonus);
        return bubble;
    }

    public static CoinsBubble BCoin() {
        var bubble = MakeBubble<CoinsBubble>(instance.CoinBubblePrefab);
        return bubble;
    }

    public static CoinsBubble BGood() {
        var bubble = MakeBubble<CoinsBubble>(instance.GoodsBubblePrefab);
        return bubble;
    }

    /// <summary>
    /// period becomes the RandomAnimator's TriggerInterval and scale its uniform local scale;
    /// inactive children are searched too. Without a RandomAnimator, the bubble is returned
    /// unchanged.
    /// </summary>
    public static Bubble BZzz(float period = 2, float scale = 2) {
        var bubble = MakeBubble<Bubble>(instance.ZzzBubblePrefab);
        var randAnim = bubble.GetComponentInChildren<RandomAnimator>(true);
        if (randAnim != null) {
            randAnim.TriggerInterval = period;
            randAnim.transform.localScale = Vector3.one * scale;
        }
        return bubble;
    }

    public static IconBubble BIcon(Sprite _icon = null, Action _onClick = null) {
        var bubble = MakeBubble<IconBubble>(instance.BubbleIconPrefab);
        bubble.Set(_icon, _onClick);
        return bubble;
    }

    /// <summary>
    /// Looks up the sprite by enum and delegates to the Sprite overload.
    /// </summary>
    public static IconBubble BIcon(Icons _icon = global::Icons.noone, Action _onClick = null) {
        return BIcon(GetSprite(_icon), _onClick);
    }

    public static IconBubble BDrop(Sprite _icon = null, Action _onClick = null) {
        var bubble = MakeBubble<IconBubble>(instance.BubbleDropPrefab);
        bubble.Set(_icon, _onClick);

        // The animator snaps to "start" at once. A coroutine on the bubble itself then switches it
        // to "on", so destroying the bubble ends the wait.
        var anim = bubble.GetComponent<Animator>();
        if (anim != null) {
            anim.CrossFade("start", 0);
            bubble.StartCoroutine(StartAnimation(anim, "on"));
        }

        return bubble;
    }

    /// <summary>
    /// Waits a random 0–1 s, so drops created in the same frame switch to the given state at
    /// different times.
    /// </summary>
    static IEnumerator StartAnimation(Animator animator, string animationName) {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 1.0f));
        animator.CrossFade(animationName, 0);
    }

    public static ProgressBubble BProgress(Sprite _icon, float _progress = 0) {
        var bubble = MakeBubble<ProgressBubble>(instance.BubbleProgressPrefab);
        bubble.curPorgress = _progress;
        return bubble;
    }

    public static ProgressBubble BProgress(Icons _icon = global::Icons.noone, float _progress = 0) {
        return BProgress(GetSprite(_icon), _progress);
    }

    /// <summary>
    /// Adding a handler to a delegate produces a new delegate value, so ref is needed for the
    /// caller's variable to receive the combined handler. Later invocations write the float
    /// straight into curPorgress.
    /// </summary>
    public static ProgressBubble BProgress(Sprite _icon, ref Action<float> _onProgressUpdate) {
        var bubble = BProgress(_icon);
        _onProgressUpdate += (_f) => bubble.curPorgress = _f;
        return bubble;
    }

    public static ProgressBubble BProgress(Icons _icon, ref Action<float> _onProgressUpdate) {
        return BProgress(GetSprite(_icon), ref _onProgressUpdate);
    }

    public static IconBubble BButton(Sprite _icon, Action _onClick = null) {
        var bubble = MakeBubble<IconBubble>(instance.BubbleButtonIconPrefab);
        bubble.Set(_icon, _onClick);
        return bubble;
    }

    public static IconBubble BCustom(Sprite _icon, Action _onClick = null) {
        var bubble = MakeBubble<IconBubble>(instance.BubbleCustomButtonPrefab);
        bubble.Set(_icon, _onClick);
        return bubble;
    }

    public static IconBubble BCustom(Icons _icon, Action _onClick = null) {
        return BCustom(GetSprite(_icon), _onClick);
    }

    /// <summary>
    /// Clones the animal prefab's GameObject and initialises its AnimalBubble with the yard before
    /// returning it.
    /// </summary>
    public static Bubble BAnimal(EntityYard yard) {
        var ani = UnityEngine.Object.Instantiate(instance.AnimalBubble.gameObject);
        var bu_animal = ani.GetComponent<AnimalBubble>();
        bu_animal.Init(yard);
        return bu_animal;
    }

    public static Bubble BSmile() {
        return BPrefab(instance.BubbleSmile.gameObject);
    }

    /// <summary>
    /// Reuses the clone's own Bubble component, or adds a plain one so any prefab can join a group.
    /// </summary>
    public static Bubble BPrefab(GameObject _prefab) {
        var obj = UnityEngine.Object.Instantiate(_prefab);
        var bubble = obj.GetComponent<Bubble>();
        return bubble ? bubble : obj.AddComponent<Bubble>();
    }

    /// <summary>
    /// If a "Cancel" group already exists on the node, it is returned as is and _onCancel is not
    /// applied to it, so repeated calls never stack duplicates.
    /// </summary>
    public static BubbleGroup ShowCancel([NotNull] Transform _root, Action _onCancel) {
        var group = Get(_root, "Cancel");
        if (group != null) {
            return group;
        }
        var res = ShowCustom(_root, "Cancel", new Bubble[] { BButton(Extensions.GetSprite(global::Icons.cancel), _onCancel) });
        return res;
    }

    /// <summary>
    /// As with ShowCancel, an existing "Confirm" group is returned unchanged. With spacing 5 the
    /// outer buttons sit at ±20°, i.e. (±5·sin20°, 5·(cos20°−1)) ≈ (±1.71, −0.30); the whole group
    /// is then raised 1.15 along its own y.
    /// </summary>
    public static BubbleGroup ShowConfirm([NotNull] Transform _root, Action _onConfirm, Action _onCancel, Action _doFlip) {
        var group = Get(_root, "Confirm");
        if (group != null) {
            return group;
        }
        // Confirm on the left, cancel on the right; the flip button between them only with a flip
        // action, else its slot stays empty.
        var res = ShowCustom(_root, "Confirm",
            5f,
            BButton(Extensions.GetSprite(global::Icons.ok), _onConfirm),
            _doFlip != null ? BButton(Extensions.GetSprite(global::Icons.flip), _doFlip) : null,
            BButton(Extensions.GetSprite(global::Icons.cancel), _onCancel)
        );
        // Moves the group along its local up axis, so the lift follows the group's orientation.
        res.transform.Translate(0, 1.15f, 0, Space.Self);
        return res;
    }

    public static void HideConfirm([NotNull] Transform _root) {
        // A time of 0 removes the group at once and reactivates the one below it.
        Hide(_root, "Confirm", 0);
    }

    public static BubbleGroup ShowIcon([NotNull] Transform _root, Sprite _icon, Action _onConfirm = null) {
        // Nothing checks for an existing "_icon" group, so each call pushes another group onto the
        // stack.
        return ShowCustom(_root, "_icon", new Bubble[] { BIcon(_icon, _onConfirm) });
    }

    public static BubbleGroup ShowIcon([NotNull] Transform _root, Icons _icon, Action _onConfirm = null) {
        return ShowCustom(_root, "_icon", new Bubble[] { BIcon(_icon, _onConfirm) });
    }

    public static BubbleGroup ShowIcon([NotNull] Transform _root, Sprite _icon, float _destroyIn = 2f, Action _onConfirm = null) {
        var bubble = ShowIcon(_root, _icon, _onConfirm);
        // The delay is handed to the group's own Hide method.
        bubble.Hide(_destroyIn);
        return bubble;
    }

    public static BubbleGroup ShowIcon([NotNull] Transform _root, Icons _icon, float _destroyIn = 2f, Action _onConfirm = null) {
        var bubble = ShowIcon(_root, _icon, _onConfirm);
        bubble.Hide(_destroyIn);
        return bubble;
    }

    public static void HideIcon([NotNull] Transform _root) {
        Hide(_root, "_icon");
    }

    /// <summary>
    /// The shine is parented straight to _root, not to the bubble node, so HideAll and the group
    /// methods never remove it. Parenting comes first; then the local offset (0.1 along local z),
    /// local scale and world rotation are overwritten.
    /// </summary>
    public static void ShowShine([NotNull] Transform _root) {

        var shine = UnityEngine.Object.Instantiate(GetShine());
        shine.SetParent(_root);
        shine.localPosition = Vector3.zero + Vector3.forward * 0.1f;
        shine.localScale = Vector3.one;
        shine.rotation = Quaternion.identity;
    }

    /// <summary>
    /// A null root gives null. The name is what Get, Hide(root, name) and the Show* guards search
    /// for.
    /// </summary>
    public static BubbleGroup ShowCustom(Transform _root, string _name, float _spacing, params Bubble[] _bubbles) {
        if (_root == null) {
            return null;
        }

        var res = ShowCustom(_root, _spacing, _bubbles);
        if (res == null) {
            return null;
        }

        res.gameObject.name = _name;
        return res;
    }

    /// <summary>
    /// Returns null when _bubbles is null or no node can be found; otherwise the new group always
    /// becomes the visible top of the stack.
    /// </summary>
    public static BubbleGroup ShowCustom([NotNull] Transform _root, float _spacing, params Bubble[] _bubbles) {
        if (_bubbles == null) {
            return null;
        }

        // get or create bubble node
        var nodeRoot = GetBubbleNode(_root);
        if (nodeRoot == null) {
            return null;
        }

        // stop hide coroutines
        var node = nodeRoot.GetComponentInChildren<BubbleGroup>();
        // GetComponentInChildren skips inactive objects by default, so only the group currently
        // shown has its coroutines stopped.
        if (node != null && node.isActiveAndEnabled) {
            node.StopAllCoroutines();
        }

        // Обновляем видимость
        DisableGroup(nodeRoot);

        // Create new group
        var bubbleGroup = new GameObject("__unnamed").transform;
        BubbleSetParent(bubbleGroup, nodeRoot);
        // Putting the new group at index 0 keeps the rule that the newest group is child 0 and
        // older ones lie behind it, inactive.
        bubbleGroup.SetAsFirstSibling();

        var bubbleGroupComponent = bubbleGroup.gameObject.AddComponent<BubbleGroup>();

        // Get position shift for Bubble0
        var curAngle = -(_bubbles.Length - 1) * 0.5f * bubbleSpacing;
        for (int _b = 0; _b < _bubbles.Length; ++_b) {
            if(_bubbles[_b] != null) {
                var bubbleTransform = _bubbles[_b].transform;
                // init bubble transform
                BubbleSetParent(bubbleTransform, bubbleGroup);
                // The points lie on a circle of radius _spacing whose top is the group origin, so
                // the middle bubble sits at (0,0) and the outer ones drop. For example, 20° with
                // spacing 2 gives (0.684, −0.121).
                bubbleTransform.localPosition = ((Vector2)(new Vector2(
                    Mathf.Sin(curAngle), Mathf.Cos(curAngle) - 1) * _spacing));
                _bubbles[_b].Owner = bubbleGroupComponent;
                _bubbles[_b].SetRotation(Mathf.Rad2Deg * curAngle);
            }
            // The angle advances even for null entries, which leaves an empty slot in the arc.
            curAngle += bubbleSpacing;
        }
        // Null entries stay in the stored array.
        bubbleGroupComponent.bubbles = _bubbles;

        return bubbleGroupComponent;
    }

    public static BubbleGroup ShowCustom([NotNull] Transform _root, string _name, params Bubble[] _bubbles) {
        return ShowCustom(_root, _name, 2, _bubbles);
    }

    public static BubbleGroup ShowCustom([NotNull] Transform _root, params Bubble[] _bubbles) {
        return ShowCustom(_root, 2, _bubbles);
    }

    /// <summary>
    /// Removes the top group and reactivates the next one. DestroyImmediate is needed: a deferred
    /// Destroy would leave the old child at index 0, and EnableGroup would reactivate the group
    /// being removed. Calling this also creates the node if it does not exist.
    /// </summary>
    public static void Hide([NotNull] Transform _root) {
        var nodeRoot = GetBubbleNode(_root);
        if (nodeRoot.childCount > 0) {
            DestroyImmediate(nodeRoot.GetChild(0).gameObject);
            EnableGroup(nodeRoot);
        }
    }

    public static void Hide(BubbleGroup _group, float _time = 0f) {
        if (_group != null) {
            HideGroup(_group.transform, _time);
        }
    }

    public static void Hide([NotNull] Transform _root, string _name, float _time = 0f) {
        var group = Get(_root, _name);
        if (group != null) {
            Hide(group, _time);
        }
    }

    public static BubbleNode GetBubbleNodeMono([NotNull] Transform _root) {
        var bn = GetBubbleNode(_root);
        return bn != null ? bn.GetComponent<BubbleNode>() : null;
    }

    public static void StopNodeRoutines([NotNull] Transform _root) {
        var node = GetBubbleNode(_root);
        if (node != null) {
            var mono = node.GetComponent<BubbleNode>();
            mono.StopAllCoroutines();
        }
    }

    /// <summary>
    /// With _useDelay and an active BubbleNode, the node's coroutines are stopped and the groups
    /// fade out first; otherwise every group, visible or not, is destroyed at once.
    /// </summary>
    public static void HideAll([NotNull] Transform _root, bool _useDelay = false) {
        var nodeRoot = GetBubbleNode(_root);
        if (nodeRoot != null) {
            var mono = _useDelay ? nodeRoot.GetComponent<BubbleNode>() : null;
            if (mono != null && mono.isActiveAndEnabled) {
                mono.StopAllCoroutines();
                mono.StartCoroutine(HideBubble(mono));
            } else {
                while (nodeRoot.childCount > 0) {
                    DestroyImmediate(nodeRoot.GetChild(0).gameObject);
                }
            }
        }
    }

    static IEnumerator HideBubble(BubbleNode _node) {
        // If the node raises OnHidden during the fade, everything is removed at once. Calling
        // HideAll with the node itself works because GetBubbleNode returns a transform named
        // "bubble node" unchanged.
        Action forceHide = () => { HideAll(_node.transform); };
        _node.OnHidden += forceHide;
        // Only active animators are found, so hidden groups get no "off" transition; the loop
        // below still destroys them.
        var animators = _node.GetComponentsInChildren<Animator>();
        if (animators != null && animators.Length > 0) {
            foreach (var anim in animators)
                anim.CrossFade("off", 0);
            // A fixed 1 s wait for the "off" transitions; with no animators, the coroutine waits
            // one frame instead.
            yield return new WaitForSeconds(1f);
        } else {
            yield return null;
        }
        _node.OnHidden -= forceHide;
        var trans = _node.transform;
        while (trans.childCount > 0) {
            DestroyImmediate(trans.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Uses GetBubbleNode, so calling this on a root without a node creates an empty one. Find
    /// checks direct children by name and may return an inactive, older group of that name.
    /// </summary>
    public static BubbleGroup Get([NotNull] Transform _root, string _name) {
        var node = GetBubbleNode(_root);
        if (node == null) {
            return null;
        }

        var ch = node.Find(_name);
        if (ch == null) {
            return null;
        }

        return ch.GetComponent<BubbleGroup>();
    }

    [NotNull]
    public static List<T> GetBubbles<T>([NotNull] Transform _root, bool _onlyVisible = true) where T : Bubble {
        var node = GetBubbleNode(_root);
        if (!_onlyVisible) {
            var res = new List<T>();
            // Walks every direct child, active or not, and collects the matching bubbles of each
            // group.
            foreach (Transform _tr in node.transform) {
                var grp = _tr.GetComponent<BubbleGroup>();
                if (grp == null) continue;
                res.AddRange(grp.GetBubbles<T>());
            }
            return res;
        } else {
            // Only the active group, the top one, is found here. With no groups, an empty list is
            // returned rather than null.
            var grp = node.GetComponentInChildren<BubbleGroup>();
            if (grp == null) {
                return new List<T>();
            }

            return grp.GetBubbles<T>();
        }
    }

    public static Button GetConfirmBubble([NotNull] Transform _root) {
        var res = GetBubbles<IconBubble>(_root);
        // Needs exactly two visible IconBubbles: the second is returned here and the first by
        // GetCancelBubble. Any other count gives null.
        if (res.Count == 2) {
            return res[1].GetComponent<Button>();
        }

        return null;
    }

    public static Button GetCancelBubble([NotNull] Transform _root) {
        var res = GetBubbles<IconBubble>(_root);
        if (res.Count == 2) {
            return res[0].GetComponent<Button>();
        }

        return null;
    }

    /// <summary>
    /// Returns without effect for a destroyed group, since Unity's null check is then true, or for
    /// a group with no children. This makes a second call after a forced hide harmless.
    /// </summary>
    static void HideGroup(Transform _groupTransform, float _time = 0) {
        if (_groupTransform == null || _groupTransform.childCount == 0) {
            return;
        }

        // The index is taken before the destroy, because the siblings shift afterwards. For
        // example, a group at 0 with an older one at 1: index 1 is activated, index 0 is
        // destroyed, and the older group becomes child 0 and visible.
        var curIndex = GetGroupIndex(_groupTransform);
        if (_time <= 0) {
            EnableGroup(_groupTransform.parent, curIndex + 1);
            DestroyImmediate(_groupTransform.gameObject);
        } else {
            // Runs on the singleton, so destroying the group or its node does not stop the timer.
            instance.StartCoroutine(DestroyGroupIn(_groupTransform, _time));
        }
    }

    static IEnumerator DestroyGroupIn(Transform _groupTransform, float _time) {
        var grp = _groupTransform.parent != null ? _groupTransform.parent.GetComponent<BubbleNode>() : null;
        if (grp != null) {
            // While waiting, the group is hidden at once if the node raises OnHidden. The handler
            // is removed afterwards, unless the node was destroyed in the meantime.
            Action forceHide = () => HideGroup(_groupTransform);
            grp.OnHidden += forceHide;
            yield return new WaitForSeconds(_time);
            if (grp != null)
                grp.OnHidden -= forceHide;
        } else {
            yield return new WaitForSeconds(_time);
        }
        // If the group was already hidden by force, this call finds it null and returns.
        HideGroup(_groupTransform);
    }

    /// <summary>
    /// Scans the parent's children from the last to the first. It gives −1 only if _group is not
    /// among them.
    /// </summary>
    static int GetGroupIndex(Transform _group) {
        for (int _i = _group.parent.childCount - 1; _i >= 0; --_i) {
            if (_group.parent.GetChild(_i) == _group) {
                return _i;
            }
        }

        return -1;
    }

    /// <summary>
    /// A null root, or one already named "bubble node", is returned as is. Otherwise the first
    /// direct child of that name is used, or a new one is created with a BubbleNode and a
    /// Billboard.
    /// </summary>
    public static Transform GetBubbleNode(Transform _root, Vector3 _position) {
        if (_root == null || _root.name == "bubble node") {
            return _root;
        }

        // find current bubble node
        var node = _root.Find("bubble node");


        if (node == null) {
            node = new GameObject("bubble node").transform;
            node.gameObject.AddComponent<BubbleNode>();

            Billboard.ApplyBillboardRotation(node, Camera.main, false, false, true);

            // Если нет скейлинга сначала сетаем локальную позицию, потом AddChild
            if (_root.lossyScale.sqrMagnitude > 0.001f) {
                node.position = _root.position + _position;
                node.SetParent(_root, true);
            } else {
                node.localPosition = _position;
                node.localScale = Vector3.one;
                // With worldPositionStays false, the billboard rotation set above becomes the
                // node's local rotation.
                node.SetParent(_root, false);
            }

            node.gameObject.AddComponent<Billboard>();

        } else if (node.GetComponent<BubbleNode>() == null) {
            node.gameObject.AddComponent<BubbleNode>();
        }

        return node;
    }

    public static Transform GetBubbleNode(Transform _root) {
        // The default offset places the node 2.65 units above the root.
        return GetBubbleNode(_root, new Vector3(0, 2.65f, 0));
    }

    /// <summary>
    /// An index beyond the child count is ignored, so these are safe on an empty node.
    /// </summary>
    static void DisableGroup(Transform _nodeRoot, int _index = 0) {
        if (_nodeRoot.childCount > _index) {
            _nodeRoot.GetChild(_index).gameObject.SetActive(false);
        }
    }

    static void EnableGroup(Transform _nodeRoot, int _index = 0) {
        if (_nodeRoot.childCount > _index) {
            _nodeRoot.GetChild(_index).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Parents first, then resets the local pose, so any placement saved in the prefab does not
    /// carry over.
    /// </summary>
    static void BubbleSetParent(Transform _bubbleTransform, Transform _targetNode) {
        _bubbleTransform.SetParent(_targetNode);
        _bubbleTransform.localPosition = Vector3.zero;
        _bubbleTransform.localRotation = Quaternion.identity;
        _bubbleTransform.localScale = Vector3.one;
    }

    #region CREATION

    /// <summary>
    /// Returns null if the clone's root has no T component.
    /// </summary>
    static T MakeBubble<T>(Transform _prefab) where T : Bubble {
        var transform = UnityEngine.Object.Instantiate(_prefab);

        return transform.GetComponent<T>();
    }

    #endregion

    #region RESOURCES

    public static Sprite GetSprite(Icons _icon) {
        // The enum value cast to byte selects the slot; a value past the array's end throws.
        return instance.Icons[(byte)_icon];
    }

    public static Transform GetShine() {
        return instance.BubbleShinePrefab;
    }
    #endregion

    #region UNIT

    void Awake() {
        instance = this;
    }
    #endregion
}


/// <summary>
/// A bubble that reacts to taps and to EventSystem pointer clicks through the same OnTap.
/// </summary>
public class BubbleButton : Bubble, IPointerClickHandler, IClickable {

    public Action onClick = null;
    public string soundReaction = null;

    /// <summary>
    /// An assigned onClick takes precedence. Otherwise the nearest MapObject on this object or its
    /// parents gets an "OnTap" message. The sound plays in both cases when a name is set.
    /// </summary>
    public void OnTap() {
        if (onClick != null) {
            onClick();
        }
        else {
            MapObject _obj = GetComponentInParent<MapObject>();
            if (_obj != null) {
                // SendMessage without options requires a receiver, so Unity logs an error if the
                // MapObject's GameObject has no OnTap method.
                _obj.SendMessage("OnTap");
            }
        }
        if (!String.IsNullOrEmpty(soundReaction)) {
            AudioController.Play(soundReaction);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        OnTap();
    }
}
