/*
 * Extends a UI image's mesh with solid quads that cover the space from its rect out to a widely
 * enlarged border rect, colored like the image and textured with the sprite's edge UVs. Update
 * rebuilds only after the object moves Borders units or more from the position saved by
 * ModifyMesh. ModifyMesh then adds up to four side strips and four corners through AddRect and a
 * shared static quad.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.GUI;

//Замазывает виндимые границы спрайта чем-либо сплошным.
[ExecuteInEditMode]
[AddComponentMenu("UI/Effects/Fill")]
public class Fill: BaseMeshEffect {
	/// <summary>
	/// Rect whose bounds are enlarged to form the filled area; when null, the RectTransform of
	/// GUIManager.Canvas is used, and nothing is added if neither exists.
	/// </summary>
	public RectTransform Border;
	static UIVertex[] quad= new UIVertex[4];
	public UnityEngine.UI.Image OwnerImage;

	public float Borders= 100f;

	private RectTransform rect;
	private Vector3 currentPos;
	static Fill () {
		for (int i= quad.Length- 1; i >= 0; i--)
			quad[i]= new UIVertex();
	}

	protected override void Awake() {
		base.Awake();
		rect = GetComponent<RectTransform>();
        currentPos = rect.position;
	}

	void Update () {
		var pos= rect.position;
		if (Mathf.Abs(currentPos.x- pos.x) < Borders && Mathf.Abs(currentPos.y- pos.y)< Borders)
			return;

		if (graphic != null)
			graphic.SetVerticesDirty();
	}

	public override void ModifyMesh (VertexHelper _helper) {
		if (!IsActive() || _helper.currentVertCount == 0 || OwnerImage == null)
			return;
        RectTransform border;
        if (Border != null)
            border = Border;
        else
            border = GUIManager.Canvas != null ? GUIManager.Canvas.GetComponent<RectTransform>() : null;
		if (border == null)
			return;

		var uv= OwnerImage.sprite != null ? OwnerImage.sprite.UVs(Vector2.one* 0.5f) : Rect.zero;

		var area= border.rect;
		var autoize= rect.rect;

		// Rect.size keeps the minimum corner, so moving the center down-left by Borders*75 and
		// then adding Borders*150 to the size widens the area evenly: with Borders 100 it reaches
		// 7500 units past the border on every side. The subtracted point is this object's position
		// in the border's local space, which places the area relative to this object.
		area.center+= -(Vector2)border.worldToLocalMatrix.MultiplyPoint(rect.position)- new Vector2(Borders, Borders)* 75f;
		currentPos= rect.position;
		area.size+= new Vector2(Borders, Borders)* 150f;

		for (int i= quad.Length- 1; i >= 0; i--)
			quad[i].color= OwnerImage.color;

		// Each flag is true when that edge of this rect lies inside the area, so a strip is only
		// added where there is space left to fill.
		var top= autoize.yMax< area.yMax;
		var bottom= autoize.yMin> area.yMin;
		var right= autoize.xMax< area.xMax;
		var left= autoize.xMin> area.xMin;

		if (left)
			AddRect(_helper, new Vector3(area.xMin, autoize.yMin), new Vector3(autoize.xMin, autoize.yMax), 
					   new Vector2(uv.xMin, uv.yMin), new Vector2(uv.xMin, uv.yMax));
		if (right)
			AddRect(_helper, new Vector3(autoize.xMax, autoize.yMin), new Vector3(area.xMax, autoize.yMax), 
					   new Vector2(uv.xMax, uv.yMin), new Vector2(uv.xMax, uv.yMax));
		if (bottom)
			AddRect(_helper, new Vector3(autoize.xMin, area.yMin), new Vector3(autoize.xMax, autoize.yMin), 
					   new Vector2(uv.xMin, uv.yMin), new Vector2(uv.xMax, uv.yMin));
		if (top)
			AddRect(_helper, new Vector3(autoize.xMin, autoize.yMax), new Vector3(autoize.xMax, area.yMax), 
					   new Vector2(uv.xMin, uv.yMax), new Vector2(uv.xMax, uv.yMax));

		//corners
		if (bottom && left)
			AddRect(_helper, area.min, autoize.min, new Vector2(uv.xMin, uv.yMin));
		if (top && right)
			AddRect(_helper, autoize.max, area.max, new Vector2(uv.xMax, uv.yMax));
		if (top && left)
			AddRect(_helper, new Vector3(area.xMin, autoize.yMax), new Vector3(autoize.xMin, area.yMax), new Vector2(uv.xMin, uv.yMax));
		if (bottom && right)
			AddRect(_helper, new Vector3(autoize.xMax, area.yMin), new Vector3(area.xMax, autoize.yMin), new Vector2(uv.xMax, uv.yMin));
	}

	/// <summary>
	/// Рисует прямоугольник в указанных координатах
	/// </summary>
	private void AddRect (VertexHelper _helper, Vector3 _min, Vector3 _max, Vector2 _uv) {
		AddRect(_helper, _min, _max, _uv, _uv);
	}

	/// <summary>
	/// Vertices go min, bottom-right, max, top-left, with the UV corners matched the same way.
	/// </summary>
	private void AddRect (VertexHelper _helper, Vector3 _min, Vector3 _max, Vector2 _uvMin, Vector2 _uvMax) {
		quad[0].position= _min;
		quad[0].uv0= _uvMin;

		quad[1].position= new Vector3(_max.x, _min.y, _max.z);
		quad[1].uv0= new Vector2(_uvMax.x, _uvMin.y);

		quad[2].position= _max;
		quad[2].uv0= _uvMax;

		quad[3].position= new Vector3(_min.x, _max.y, _min.z);
		quad[3].uv0= new Vector2(_uvMin.x, _uvMax.y);

		_helper.AddUIVertexQuad(quad);	
	}
}
