/*
 * Bends a UI mesh along a sine wave by offsetting each vertex's y according to its x.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Создает эффект радиации, или просто искривляет объект вдоль синуса.
[AddComponentMenu("UI/Effects/Radios")]
public class Radios : BaseMeshEffect {
	public float radios= 15f;
	public float addX= -0.4f;

	public override void ModifyMesh (VertexHelper helper) {
		if (!IsActive() || helper.currentVertCount == 0)
			return;

        List<UIVertex> verticesList = new List<UIVertex>();
        helper.GetUIVertexStream(verticesList);

		// left collects the largest x in the stream.
		float left= verticesList[0].position.x;
		for (int i= verticesList.Count- 1; i >= 0; i--) {
			var position= verticesList[i].position;
			if (position.x > left)
				left= position.x;
		}

		UIVertex vertex;
		vertex= new UIVertex();
		for (int i= 0; i < helper.currentVertCount; i++) {
			helper.PopulateUIVertex(ref vertex, i);
			// With left 100, addX -0.4 and radios 15, a vertex at x 100 drops about 5.8 and one at
			// x 0 rises about 15.
			vertex.position.y+= Mathf.Sin((left- vertex.position.x) / left* 2f+ addX)* radios;
			helper.SetUIVertex(vertex, i);
		}
	}
}
