/*
 * Shows one task slot in one of two states. Either it is a slot that can be opened for a price,
 * with an active button, or it shows the task's sprite, falling back to the empty text when there
 * is no sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;


/// <summary>
/// (label: Item)это обертка для для визуальной компоновки одного задания
/// </summary>
public class TaskItem : GUIItem
{    
    [SerializeField]
    Text emptyText;
    
    [SerializeField]
    Text priceText;
    
    [SerializeField]
    Image image;

    [SerializeField]
    Button OpenClotButton;

    public TaskItem()
    {
    }

    public void Init(Action onClick, int price)
    {
        // Old listeners are cleared first so that repeated Init calls don't stack handlers, and
        // each click runs onClick exactly once.
        OpenClotButton.onClick.RemoveAllListeners();
        OpenClotButton.onClick.AddListener(delegate { onClick(); });
        OpenClotButton.gameObject.SetActive(true);
        priceText.text = price.ToString();
        emptyText.enabled = false;
        image.enabled = false;
    }

    public void Init(Sprite currentSprite = null)
    {
        OpenClotButton.gameObject.SetActive(false);
        // A null sprite (the default) marks the slot as empty: the empty text shows and the image
        // stays hidden.
        bool isEmpty = (currentSprite == null);
        emptyText.enabled = isEmpty;
        image.enabled = !isEmpty;

        if (!isEmpty)
        {
            image.sprite = currentSprite;
        }
    }
}
