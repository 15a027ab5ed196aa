/*
 * Replaces a UI Image's quad with the tightly packed sprite's own mesh, so its transparent areas
 * are not drawn. Each sprite vertex is converted from sprite units into pixel space, normalized to
 * the sprite rect, then placed in the RectTransform's rect. That rect is shrunk to the sprite's
 * aspect when the Image preserves it. UVs and triangles are copied unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TightImage")]
public class TightImage : BaseMeshEffect
{
    [SerializeField]
    private Image spriteHolder;

    public override void ModifyMesh(VertexHelper _helper)
    {
        if (!IsActive() || _helper.currentVertCount == 0 || spriteHolder == null)
            return;

        Sprite sprite = spriteHolder.sprite;
        // Only packed sprites with tight packing carry a mesh worth copying; otherwise the Image's
        // own geometry is left as it is.
        if (sprite == null || !sprite.packed || sprite.packingMode == SpritePackingMode.Rectangle)
            return;

        Color color = spriteHolder.color;

        Vector2[] vertices = sprite.vertices;
        Vector2[] uv = sprite.uv;
        ushort[] triangles = sprite.triangles;
        RectTransform rt = GetComponent<RectTransform>();

        Rect newVertsRect = rt.rect;
        if (spriteHolder.preserveAspect)
        {
            float spriteRatio = 1f;
            spriteRatio = sprite.rect.width / sprite.rect.height;
            Rect r = new Rect(newVertsRect);
            r.width = newVertsRect.height * spriteRatio;
            // Example: a 200x100 sprite (ratio 2) in a 100x100 rect gives a width of 200, which
            // exceeds 100, so the rect becomes 100 wide and 50 high.
            if (newVertsRect.width <= r.width)
            {
                r.width = newVertsRect.width;
                r.height = r.width / spriteRatio;
            }

            float diffWidth = newVertsRect.width - r.width;
            float diffHeight = newVertsRect.height - r.height;
            r.center = newVertsRect.center + Vector2.Scale(new Vector2(diffWidth, diffHeight), (rt.pivot - Vector2.one * 0.5f) * 1f);
            newVertsRect = r;
        }

        Vector2 scale = new Vector2(1 / sprite.rect.width, 1 / sprite.rect.height);
        _helper.Clear();

        for (int i = 0; i < vertices.Length; i++)
        {
            Vector2 normalized = Vector2.Scale(vertices[i] * sprite.pixelsPerUnit + sprite.pivot, scale);
            _helper.AddVert(Rect.NormalizedToPoint(newVertsRect, normalized), color, uv[i]);
        }

        for (int i = 0; i < triangles.Length; i += 3)
        {
            _helper.AddTriangle(triangles[i], triangles[i + 1], triangles[i + 2]);
        }
    }
}
