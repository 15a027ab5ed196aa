/*
 * A pickup lying in the world. Create builds a game object at the given position with a box
 * collider, a sprite showing the item's icon, and this component holding the item. A tap gives the
 * item's id and count to the current player, tagged as a reward, and then destroys the object.
 */
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>
    /// Предмет, выпавший на карту: касание отдаёт его игроку.
    /// </summary>
    public class ItemObject : MonoBehaviour, IClickable
    {
        public Item Item;
        public SpriteRenderer Sprite;

        public static ItemObject Create(Item _item, Vector3 _position)
        {
            GameObject go = new GameObject("Item " + _item.Name);
            go.transform.position = _position;
            go.AddComponent<BoxCollider>();
            ItemObject result = go.AddComponent<ItemObject>();
            result.Item = _item;
            result.Sprite = go.AddComponent<SpriteRenderer>();
            result.Sprite.sprite = _item.Icon;
            return result;
        }

        public void OnTap()
        {
            Player.Current.Items.AddItem(Item.id, Item.Count, gameObject, StatisticTag.Reward);
            Destroy(gameObject);
        }
    } // class ItemObject
} // namespace Mimenia.SDK.Items
