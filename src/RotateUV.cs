using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Вращает UV на указанный угол.
[AddComponentMenu("UI/Effects/RotateUV")]
public class RotateUV : BaseMeshEffect {
	[SerializeField] private float angle;

	public override void ModifyMesh (VertexHelper helper) {
		if (!IsActive() || helper.currentVertCount == 0)
			return;

		List<UIVertex> verticesList = new List<UIVertex>();
		helper.GetUIVertexStream(verticesList);

		//1. Составим идеальный квадрат, который описывает текущие UV.
		float minX= 1;
		float maxX= 0;
		float minY= 1;
		float maxY= 0;

		// Starting min at 1 and max at 0 keeps the box exact only while UVs lie within 0..1.
		for (int i= verticesList.Count- 1; i >= 0; i--) {
			var uv= verticesList[i].uv0;
			minX=Mathf.Min(uv.x, minX);
			minY=Mathf.Min(uv.y, minY);
			maxX=Mathf.Max(uv.x, maxX);
			maxY=Mathf.Max(uv.y, maxY);
		}

		//2. Определим середину идеального квадрата
		var uvCenter= new Vector2(minX+ maxX, minY+ maxY)* 0.5f;

		//3. Определим вектор ыдистанции для какого-то угла идеального квадрата
		var distanceVector= new Vector2(maxX- uvCenter.x, maxY- uvCenter.y);

		//4. Для каждой точки
		UIVertex vertex;
		// distanceVector is half the box width and height.
		vertex= new UIVertex();
		// Each UV keeps only its direction from the centre and lands on the ellipse whose half
		// axes are distanceVector. Positive angles turn counterclockwise. With a 0..1 box, uv (1,
		// 0.5) stays put at angle 0 and moves to (0.5, 1) at 90.
		for (int i= 0; i < helper.currentVertCount; i++) {
			helper.PopulateUIVertex(ref vertex, i);
			//5. Переводим в локальные координаты центра идеального квадрата
			var position= vertex.uv0- uvCenter;
			//6. Получаем угол относительно вектора вправо- вектор точки
			//Д : Дополняем это целым углом как пользователем указанно и получаем результирующий угол (в радианах)
			var resultAngle= (Vector2.SignedAngle(Vector2.right, position)+ angle)* Mathf.Deg2Rad;
			//E : Вектор центра идеального квадрата + (вектор distance умноженый на синусы и косинусы угла)
			//(По умолчанию, распределение таково, что мы берем идеальный квадрат который ограничет uv's,
			//сдвигаем его в начало координат, применяем к нему вращение а затем возвращаем обратно.
			//так мы гарантируем что каждый пиксель будет распределен так, что при повороте на 0 градусов, его координаты останутся неизменны.
			//только тогда мы возвращаем его на изначальную позицию из координат притяжения нашего квадрата)
			vertex.uv0= uvCenter+ Vector2.Scale(distanceVector, new Vector2(Mathf.Cos(resultAngle), Mathf.Sin(resultAngle)));
			helper.SetUIVertex(vertex, i);
		}
	}
}
