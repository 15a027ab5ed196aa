/*
 * Inspector button that replaces this object's children with one waypoint-tagged marker per path
 * init point, named Point 1, Point 2 and so on.
 */
using EasyButtons;
using UnityEngine;

public class PathPointCreator : MonoBehaviour
{
	[SerializeField]
	private Mimenia.SDK.Road.RoadBase path;
	[ButtonAttribute]
	public void Generate()
	{
		// Walks backward so destroying a child does not shift indices not yet visited.
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(transform.GetChild(i).gameObject);
		}

		int num = 1;

		foreach (var point in path.InitPoints)
		{
			var gameObject = new GameObject();
			gameObject.transform.SetParent(transform, false);
			gameObject.transform.position = point.PointToWorld3D;
			gameObject.name = "Point " + num++;
			gameObject.tag = "waypoint";
		}
	}
}
