/*
 * Shears a UI mesh, moving each vertex sideways by its y and vertically by its x, with separate
 * factors on each side of the average vertex position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Добавляет клаузу Кавальери в геометрию указанного рект трансформа.
[AddComponentMenu("UI/Effects/Heeling")]
public class Heeling : BaseMeshEffect {
	public Vector2 heelX, heelY= Vector2.zero;

	public override void ModifyMesh (VertexHelper helper) {
		if (!IsActive() || helper.currentVertCount == 0)
			return;

		List<UIVertex> verticesList = new List<UIVertex>();
		helper.GetUIVertexStream(verticesList);

		Vector3 center= Vector2.zero;
		for (int i= verticesList.Count- 1; i >= 0; i--)
			center+= verticesList[i].position;

		if (verticesList.Count > 0)
			center/= verticesList.Count;

        UIVertex vertex;

        vertex = new UIVertex();
        for (int i= 0; i < helper.currentVertCount; i++) {
			helper.PopulateUIVertex(ref vertex, i);

			// With heelX (0.1, 0), a vertex at (50, 20) right of center moves to x 52; the y step
			// that follows already uses this new x.
			if (vertex.position.x > center.x)
				vertex.position.x+= heelX.x* vertex.position.y;
			else
				vertex.position.x-= heelX.y* vertex.position.y;

			if (vertex.position.y > center.y)
				vertex.position.y+= heelY.x* vertex.position.x;
			else
				vertex.position.y-= heelY.y* vertex.position.x;

			helper.SetUIVertex(vertex, i);
		}
	}
}
