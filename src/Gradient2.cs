/*
 * Blends StartColor and EndColor across the mesh along y or x, chosen by GradientType, and shifts
 * the blend by Offset. It first scans the triangle stream for the bounds along the chosen axis,
 * then rewrites the color of each indexed vertex.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient2")]
public class Gradient2 : BaseMeshEffect {
    [SerializeField] public Type GradientType;
    [SerializeField] private Color32 StartColor = Color.white;
    [SerializeField] private Color32 EndColor = Color.black;
    /// <summary>
    /// Subtracted from the blend factor; Color32.Lerp clamps to 0..1, so with Offset 0.5 the lower
    /// half of a vertical gradient is pure EndColor and the top reaches only the midpoint.
    /// </summary>
    [SerializeField, Range(-1.5f, 1.5f)] public float Offset;

    public enum Type
    {
        Vertical,
        Horizontal
    }

    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        int count = vertexList.Count;

        switch (GradientType)
        {
            case Type.Vertical:
                float bottomY = vertexList[0].position.y;
                float topY = vertexList[0].position.y;
                float y = 0;

                // Index 0 seeded both bounds, so the scan stops at 1.
                for (int i = count - 1; i >= 1; i--)
                {
                    y = vertexList[i].position.y;
                    if (y > topY) {
                        topY = y;
                    }
                    else if (y < bottomY) {
                        bottomY = y;
                    }
                }

                // Stored as a reciprocal so each vertex needs a multiply instead of a divide.
                float height = 1f / (topY - bottomY);

                UIVertex vertex;

                vertex = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; i++) {
                    helper.PopulateUIVertex(ref vertex, i);
                    // EndColor sits at the bottom and StartColor at the top.
                    vertex.color = Color32.Lerp(EndColor, StartColor, (vertex.position.y - bottomY) * height - Offset);
                    helper.SetUIVertex(vertex, i);
                }
                break;
            case Type.Horizontal:
                float rightX = vertexList[0].position.x;
                float leftX = vertexList[0].position.x;
                float x = 0;

                for (int i = count - 1; i >= 1; i--)
                {
                    x = vertexList[i].position.x;
                    // leftX collects the largest x and rightX the smallest, so the blend factor
                    // runs from 0 at the smallest x to 1 at the largest, where StartColor lands.
                    if (x > leftX)
                    {
                        leftX = x;
                    }
                    else if (x < rightX)
                    {
                        rightX = x;
                    }
                }

                float width = 1f / (leftX - rightX);

                UIVertex vertex2;

                vertex2 = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; i++)
                {
                    helper.PopulateUIVertex(ref vertex2, i);
                    vertex2.color = Color32.Lerp(EndColor, StartColor, (vertex2.position.x - rightX) * width - Offset);
                    helper.SetUIVertex(vertex2, i);
                }
                break;
        }
    }
}
