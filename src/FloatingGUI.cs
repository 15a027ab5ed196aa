/*
 * Keeps tutorial markers (hand, arrow and frame prefabs spawned from the "gui" pool) floating over
 * scene transforms, with at most one marker per owner object. Show registers a marker under its
 * owner in Spawns and under its target transform in an Anchor, then tries to focus it. Hide undoes
 * both and, if the focused marker goes, unfocuses everything. Each Anchor switches on at most one
 * of its markers: the first that is both active and visible. All state is static and shared, so
 * callers need no instance; instance is only set while the component is alive.
 */
#pragma warning disable 618

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using static Easing;

using Mimenia.SDK.Entities;

public class FloatingGUI : MonoBehaviour
{
    /// <summary>
    /// Owner to its single current marker. Show adds with Dictionary.Add, which throws on a
    /// duplicate key, so every public show path first calls Hide for the owner.
    /// </summary>
    private static readonly Dictionary<object, FloatingElement> Spawns = new Dictionary<object, FloatingElement>();
    /// <summary>
    /// Per-owner visibility overrides. A missing key reads as visible, and entries outlive Hide so
    /// the next marker for that owner starts with the same visibility.
    /// </summary>
    private static readonly Dictionary<object, bool> Visibility = new Dictionary<object, bool>();
    /// <summary>
    /// One Anchor per target transform. Hide removes an Anchor once its last marker leaves, so the
    /// keys here are the targets that currently have markers.
    /// </summary>
    private static readonly Dictionary<Transform, Anchor> Shown = new Dictionary<Transform, Anchor>();

    public static FloatingGUI instance;

    /// <summary>
    /// The marker that currently holds focus. Null means no focus, and then every spawned marker is
    /// active.
    /// </summary>
    private static FloatingElement active = null;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static void SetActive(object _owner)
    {
        var elem = Spawns.GetOrDefault(_owner);
        if(elem != null) {
            SetActive(elem);
        }
    }

    /// <summary>
    /// While a TutorialHand holds focus, any other marker is only marked inactive and cannot take
    /// focus. For example, with a hand focused, an arrow shown later stays hidden until the hand is
    /// hidden or SetActive() clears focus.
    /// </summary>
    static void SetActive(FloatingElement _elem)
    {
        if(active == _elem) return;

        if(active is TutorialHand && !(_elem is TutorialHand))
        {
            _elem.IsActive = false;
            foreach(var anchor in Shown.Values) anchor.Refresh();
            return;
        }

        // Deactivating all markers first leaves _elem as the only active one, so on a shared
        // target the Anchor shows this marker even if it was added later.
        foreach(var elem in Spawns.Values) elem.IsActive = false;

        _elem.IsActive = true;
        foreach(var anchor in Shown.Values) anchor.Refresh();

        active = _elem;
    }

    /// <summary>
    /// Clears focus and reactivates every marker. Each Anchor then shows its earliest active and
    /// visible marker again.
    /// </summary>
    public static void SetActive()
    {
        active = null;
        foreach(var elem in Spawns.Values) elem.IsActive = true;

        foreach(var anchor in Shown.Values) anchor.Refresh();
    }

    /// <summary>
    /// A null owner falls back to GameCamera.Instance. The owner's previous marker is always hidden
    /// first, so a null target simply clears the owner. After registering the hand, the same target
    /// goes to HandAppend, which now finds the hand and calls Add, so there is no recursion back
    /// into HandBegin.
    /// </summary>
    public static void HandBegin(object _owner, Transform _target, EaseFunction _easer = null, Vector3 _offset = default(Vector3))
    {
        if(_owner == null) _owner = GameCamera.Instance;

        Hide(_owner);

        if(_target == null) return;
        var hand = ((Component)PoolManager.Pools["gui"].Spawn("FloatingHand")).GetComponent<TutorialHand>();
        hand.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        hand.Show();
        hand.Set(_target, _offset, _easer);

        Show(_owner, _target, hand);
        HandAppend(_owner, _target, _easer, _offset);
    }

    /// <summary>
    /// Adds another target to the owner's existing marker. With no marker, it starts a hand through
    /// HandBegin instead. A null target with an existing marker changes nothing.
    /// </summary>
    public static void HandAppend(object _owner, Transform _target, EaseFunction _easer = null, Vector3 _offset = default(Vector3))
    {
        if(_owner == null) _owner = GameCamera.Instance;

        var elem = Get(_owner);
        if(elem != null)
        {
            if(_target != null)
                elem.Add(_target, _offset, _easer);
        }
        else HandBegin(_owner, _target, _easer, _offset);
    }

    public static void HandAppend(object _owner, EntityBase _entity, EaseFunction _easer = null, Vector3 _offset = default(Vector3))
    {
        // A null entity clears the owner's marker; the easer and offset are dropped on this path.
        if(_entity == null) { HandAppend(_owner, (Transform)null); return; }
        var mapObjData = _entity.GetData<ComponentMapObjectData>();
        // The offset grows with the entity's footprint but never drops below the given value. For
        // example, offset (0,1,0) with MapSize (2,3,1) and WorldSize (1,1,1) gives max size
        // (2,3,1), scaled (0,3,0), result (0,3,0). For offset (0,-1,0) the scaled (0,-3,0) loses
        // to Max, so it stays (0,-1,0).
        HandAppend(_owner, _entity.ViewObjectTransform, _easer, mapObjData == null ? _offset : Vector3.Max(_offset, Vector3.Scale(_offset, Vector3.Max(mapObjData.MapSize, mapObjData.Settings.WorldSize))));
    }

    public static void ArrowShow(object _owner, Transform _target, Vector3 _offset = default(Vector3), float _rotation = 0f)
    {
        if(_owner == null) _owner = GameCamera.Instance;

        Hide(_owner);

        if(_target == null) return;
        var arrow = ((Component)PoolManager.Pools["gui"].Spawn("FloatingArrow")).GetComponent<TutorialArrow>();
        arrow.Show();
        arrow.Set(_target, _offset);
        // Rotate adds _rotation degrees about z to the arrow's current rotation. The child's pivot
        // is then moved to its bottom edge for a straight up or down offset, and centred
        // otherwise.
        arrow.transform.Rotate(0f, 0f, _rotation);
        ((RectTransform)arrow.transform.GetChild(0)).pivot = _offset == Vector3.down || _offset == Vector3.up ? new Vector2(0.5f, 0f) : new Vector2(0.5f, 0.5f);

        Show(_owner, _target, arrow);
    }

    public static void ArrowShow(object _owner, EntityBase _entity, Vector3 _offset = default(Vector3), float _rotation = 0f)
    {
        // A null entity clears the owner's marker, ignoring offset and rotation.
        if(_entity == null) { ArrowShow(_owner, (Transform)null); return; }
        var mapObjData = _entity.GetData<ComponentMapObjectData>();
        // Uses the same footprint scaling of the offset as the entity overload of HandAppend.
        ArrowShow(_owner, _entity.ViewObjectTransform, mapObjData == null ? _offset : Vector3.Max(_offset, Vector3.Scale(_offset, Vector3.Max(mapObjData.MapSize, mapObjData.Settings.WorldSize))), _rotation);
    }

    public static void FrameShow(object _owner, Transform _target, Vector3 _offset = default(Vector3), Vector4 _padding = default(Vector4), float _rotation = 0f)
    {
        if(_owner == null) _owner = GameCamera.Instance;

        Hide(_owner);

        if(_target == null) return;
        var frame = ((Component)PoolManager.Pools["gui"].Spawn("FloatingFrame")).GetComponent<FloatingFrame>();
        frame.Show();
        // Padding is assigned before Set, so it is already in place when the frame is placed on
        // the target.
        frame.Padding = _padding;
        frame.Set(_target, _offset);
        frame.SetRotation(_rotation);

        Show(_owner, _target, frame);
    }

    public static void FrameShow(object _owner, EntityBase _entity, Vector3 _offset = default(Vector3), Vector4 _padding = default(Vector4), float _rotation = 0f)
    {
        // Unlike the hand and arrow overloads, the offset here is passed through without scaling
        // by the entity's map size.
        if(_entity == null) { FrameShow(_owner, (Transform)null); return; }

        FrameShow(_owner, _entity.ViewObjectTransform, _offset, _padding, _rotation);
    }

    private static FloatingElement Get(object _owner)
    {
        return Spawns.GetOrDefault(_owner);
    }
    /// <summary>
    /// Registers the marker, applies the owner's stored visibility, and attaches it to the Anchor
    /// for its target, creating one on first use. The final SetActive may refuse focus if a hand is
    /// focused.
    /// </summary>
    private static void Show(object _owner, Transform _parent, FloatingElement _arrow)
    {
        Spawns.Add(_owner, _arrow);
        _arrow.IsVisible = IsVisible(_owner);

        if(_parent != null)
        {
            Anchor anchor;
            if(!Shown.TryGetValue(_parent, out anchor))
            {
                anchor = new Anchor();
                Shown.Add(_parent, anchor);
            }
            anchor.Add(_arrow);
        }

        SetActive(_arrow);
    }
    public static void Hide(object _owner)
    {
        var elem = Get(_owner);
        // ReferenceEquals is used so a marker whose Unity object was destroyed (which compares
        // equal to null) is still unregistered.
        if(!ReferenceEquals(elem, null))
            Hide(_owner, elem.Target, elem);
    }
    /// <summary>
    /// Order matters: the owner entry goes first, then the Anchor entry, then the marker is hidden.
    /// Focus is reset last so SetActive() refreshes anchors that no longer hold this marker.
    /// </summary>
    private static void Hide(object _owner, Transform _parent, FloatingElement _arrow)
    {
        Spawns.Remove(_owner);

        Anchor anchor;
        if(_parent != null && Shown.TryGetValue(_parent, out anchor))
        {
            anchor.Remove(_arrow);
            // Dropping empty anchors keeps Shown limited to targets that still have markers.
            if(anchor.Count == 0) Shown.Remove(_parent);
        }

        _arrow.Hide();

        // Losing the focused marker makes every remaining marker active again.
        if(active == _arrow) SetActive();
    }

    /// <summary>
    /// Destroyed Unity objects compare equal to null, but ReferenceEquals still sees a live
    /// reference; this finds owners and targets that were destroyed without being hidden.
    /// </summary>
    public static void CheckUnused()
    {
        // Copies the entries so Hide can remove from Spawns during the loop.
        var spawnArr = Spawns.ToArray();
        // Only owners that are destroyed Unity objects are removed; other owner types are never
        // cleared here.
        for(int i = spawnArr.Length - 1; i >= 0; i--)
            if(spawnArr[i].Key is UnityEngine.Object && (UnityEngine.Object)spawnArr[i].Key == null)
                Hide(spawnArr[i].Key, spawnArr[i].Value.Target, spawnArr[i].Value);

        var shownArr = Shown.ToArray();
        for(int i = shownArr.Length - 1; i >= 0; i--)
        {
            var pair = shownArr[i];
            // For a destroyed target, its markers are hidden and its Anchor is dropped, but their
            // owners stay in Spawns.
            if(pair.Key == null && !ReferenceEquals(pair.Key, null))
            {
                foreach(var arrow in pair.Value)
                    arrow.Hide();
                Shown.Remove(pair.Key);
            }
        }
    }

    public static void SetVisible(object _owner, bool _isVisible)
    {
        // The stored value also applies to later markers for this owner, through IsVisible in
        // Show.
        Visibility.Replace(_owner, _isVisible);

        var elem = Spawns.GetOrDefault(_owner);
        if(!ReferenceEquals(elem, null))
            elem.IsVisible = _isVisible;

        // Every Anchor is refreshed because the owner's target is not looked up here.
        foreach(var anchor in Shown.Values)
            anchor.Refresh();
    }

    /// <summary>
    /// Only forgets the override. The current marker keeps its IsVisible value, and later markers
    /// for this owner start visible.
    /// </summary>
    public static void ClearVisible(object _owner)
    {
        Visibility.Remove(_owner);
    }

    public static bool DoesExists(object _owner)
    {
        return Spawns.ContainsKey(_owner);
    }

    public static Transform GetTarget(object _owner)
    {
        var elem = Spawns.GetOrDefault(_owner);
        return ReferenceEquals(elem, null) ? null : elem.Target;
    }

    public static bool IsVisible(object _owner)
    {
        return Visibility.GetOrDefault(_owner, true);
    }

    /// <summary>
    /// Markers attached to one target, in the order they were added; earlier ones take precedence
    /// in Refresh.
    /// </summary>
    class Anchor : IEnumerable<FloatingElement>
    {
        private List<FloatingElement> Items = new List<FloatingElement>();

        public Anchor()
        {
        }

        public void Add(FloatingElement _element)
        {
            Items.Add(_element);
            Refresh();
        }

        public void Remove(FloatingElement _element)
        {
            Items.Remove(_element);
            Refresh();
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Example: for items [A inactive, B active and visible, C active and visible], A and C are
        /// switched off and only B is switched on.
        /// </summary>
        public void Refresh()
        {
            if(Items.Count == 0) return;

            bool any = true;
            for(int i = 0; i < Items.Count; ++i)
            {
                if(Items[i].IsActive && Items[i].IsVisible)
                {
                    Items[i].gameObject.SetActive(any);
                    any = false;
                }
                else Items[i].gameObject.SetActive(false);
            }
        }

        public IEnumerator<FloatingElement> GetEnumerator()
        {
            if(Items.Count == 0) yield return null;
            foreach(var item in Items) yield return item;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
