/*
 * Recolors each mesh vertex by its height, blending from bottomColor at the lowest y to topColor
 * at the highest, with the range measured over the triangle stream from GetUIVertexStream.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect {
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper helper) {
        if (!IsActive() || helper.currentVertCount == 0) {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        // Both bounds start at the first vertex, so one y can never beat both and the else-if
        // misses nothing.
        for (int i = 1; i < vertexList.Count; i++) {
            float y = vertexList[i].position.y;
            if (y > topY) {
                topY = y;
            }
            else if (y < bottomY) {
                bottomY = y;
            }
        }

        float height = topY - bottomY;

        UIVertex vertex;

        vertex = new UIVertex();
        for (int i = 0; i < helper.currentVertCount; i++) {
            helper.PopulateUIVertex(ref vertex, i);
            // A vertex halfway up gets an equal mix of the two colors.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / height);
            helper.SetUIVertex(vertex, i);
        }
    }
}
