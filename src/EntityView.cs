/*
 * Unity component that displays one entity. Awake caches Transform, and Init binds Entity, which
 * must happen before BubbleNode or ShowFoundation are used because both read its map object data.
 * BubbleNode and ChildNode are built on first access and cached. ShowFoundation hides the visible
 * children, shows an edit-mode bubble and lays a tile at each graph node of the map object.
 * HideFoundation undoes this, and foundationMode keeps either call from running twice.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Базовое представление ентити
/// </summary>
[SelectionBase]
public class EntityView : MonoBehaviour, IEntityView
{
    /// <summary>
    /// Ентити к котрому привязан этот вью
    /// </summary>
    [NonSerialized]
    public EntityBase Entity;

    [NonSerialized]
    public Transform Transform;

    [NonSerialized]
    private Transform bubbleNode;

    [NonSerialized]
    private Transform childNode;

    private IEntityView[] viewInterfaces;

    private List<GameObject> visibleParts = new List<GameObject>();

    private List<GameObject> foundationTiles = new List<GameObject>();

    private BubbleGroup editModeBubble;

    private bool foundationMode;

    /// <summary>
    /// Родительская нода для бабле сообщеней
    /// </summary>
    public Transform BubbleNode
    {
        get
        {
            // Unity's null check is also true for a destroyed node, so a destroyed node is rebuilt
            // on the next read.
            if (bubbleNode == null)
            {
                ComponentMapObjectData mapObject = Entity.GetData<ComponentMapObjectData>();
                if (mapObject == null)
                {
                    bubbleNode = Bubbles.GetBubbleNode(Transform);
                }
                else
                {
                    // The bubble sits above the higher of the object's height and its tent height,
                    // plus 0.2: with MapSize.y 2 and TentHeight 3 the offset is 3.2 units up.
                    bubbleNode = Bubbles.GetBubbleNode(Transform, Vector3.up * (Mathf.Max(mapObject.MapSize.y, mapObject.Settings.TentHeight) + 0.2f));
                }
            }

            return bubbleNode;
        }
    }

    public Transform ChildNode
    {
        get
        {
            if (childNode == null)
            {
                var go = new GameObject("childs");
                childNode = go.transform;
                var parent = Transform;
                childNode.SetParent(parent, false);
                // The new node is the last child, so more than one child means the view already
                // had children, and the node moves under the first of them while keeping its world
                // placement.
                if (Transform.childCount > 1)
                {
                    childNode.SetParent(Transform.GetChild(0), true);
                }
            }
            return childNode;
        }
        set
        {
            childNode = value;
        }
    }

    /// <summary>
    /// Gathered once, including inactive children and this component itself, so components added
    /// later are not picked up.
    /// </summary>
    public IEntityView[] ViewInterfaces => viewInterfaces ?? (viewInterfaces = GetComponentsInChildren<IEntityView>(true));

    protected virtual void Awake()
    {
        Transform = gameObject.transform;
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// Инициализация ентити
    /// </summary>
    public virtual void Init(EntityBase _base, EntityData _data)
    {
        Entity = _base;
    }

    /// <summary>
    /// Показывает фундамент постройки
    /// </summary>
    public void ShowFoundation()
    {
        if (foundationMode)
        {
            return;
        }

        ComponentMapObjectData mapObject = Entity.GetData<ComponentMapObjectData>();
        ComponentMapObjectSettings mapObjectSettings = mapObject.Settings;

        if (mapObjectSettings.Size == Vector3.zero)
        {
            return;
        }
        // The flag is set after the zero-size check, so a sizeless object never enters foundation
        // mode, where nothing would be hidden or spawned.
        foundationMode = true;

        // Прячем все что наверху
        for (int i = 0; i < Transform.childCount; i++)
        {
            GameObject part = Transform.GetChild(i).gameObject;
            // Only active children are recorded, so HideFoundation re-enables just what was hidden
            // here; the bubble node stays visible for the edit-mode bubble.
            if (part.activeSelf && part != BubbleNode.gameObject)
            {
                visibleParts.Add(part);
                part.SetActive(false);
            }
        }

        // Falls back to the coin icon when the settings give no edit-mode icon.
        editModeBubble = Bubbles.ShowIcon(BubbleNode, mapObjectSettings.EditModeIcon ?? Icons.coinIcon.GetSprite(), null);

        // Добавляем фундамент
        List<GraphNode> nodes = mapObject.mapObject.Nodes;
        foreach (GraphNode node in nodes)
        {
            GameObject tile = Instantiate(mapObjectSettings.Foundation);
            Transform tileTransform = tile.transform;
            // The prefab's scale is saved and reapplied after parenting, so the view's own scale
            // does not resize the tiles.
            Vector3 scale = tileTransform.localScale;

            tileTransform.transform.position = (Vector3)node.position;
            tileTransform.SetParent(Transform, true);
            tileTransform.localScale = scale;
            foundationTiles.Add(tile);
        }
    }

    /// <summary>
    /// Убирает фундамент постройки
    /// </summary>
    public void HideFoundation()
    {
        if (!this.foundationMode)
        {
            return;
        }
        this.foundationMode = false;

        // In foundation mode ShowFoundation got past the zero-size check and created the bubble.
        this.editModeBubble.Hide(0);
        foreach (GameObject part in this.visibleParts)
        {
            // Parts destroyed while hidden compare equal to null in Unity and are skipped.
            if (part != null)
            {
                part.SetActive(true);
            }
        }

        foreach (GameObject tile in this.foundationTiles)
        {
            Destroy(tile);
        }
        this.foundationTiles.Clear();
        this.visibleParts.Clear();
    }
}
