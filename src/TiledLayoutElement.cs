/*
 * Layout element that, while flexible width is positive, sets its minimum width to the parent's
 * width minus the siblings' width, rounded up to whole tiles.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TiledLayoutElement : LayoutElement {

    [SerializeField]
    private RectTransform parent;
    [SerializeField, Tooltip("Ширина тайла")]
    private float tileSize = 30;
    [SerializeField, Tooltip("Общая ширина всех остальных частей внутри группы - для вычитания из общей ширины")]
    private float totalSiblingSize = 30;
    private float lastKnownSize;


    public override float minWidth {
        get {
            if (flexibleWidth > 0) {
                var width = parent.rect.width;
                // A zero width, for example before layout, keeps the last positive width.
                if (width > 0) lastKnownSize = width;
                var newWidth = lastKnownSize - totalSiblingSize;
                // With a parent of 200, siblings of 30 and tiles of 30, this gives 170/30 = 5.67,
                // which rounds up to 6 tiles, or 180.
                return (Mathf.Ceil(newWidth / tileSize) * tileSize);
            }
            return base.minWidth;
        }
    }

}
