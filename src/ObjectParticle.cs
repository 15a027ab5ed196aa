/*
 * Moves a sprite object as a particle with speed, rotation, gravity, per-axis drag and an optional
 * floor bounce, fading its sprites until Life runs out.
 */
using UnityEngine;

public class ObjectParticle : MonoBehaviour {
	public Vector3 Drag = Vector3.one;
	public float Life;

	public Vector3 AngleSpeed;
	public Vector3 Speed;
	public Vector3 Gravity;

	public bool UseBounce;
	public Vector3 BounseKoef = new Vector3(0.9f, -0.5f, 0.9f);
	SpriteRenderer[] Spr;
	Transform Trans;
	float Time;

	/// <summary>
	/// Уровень пола
	/// </summary>
	public float FloorLevel = 0f;

	private void Awake() {
        Spr = GetComponentsInChildren<SpriteRenderer>();
        Trans = transform;
		hideFlags = HideFlags.HideInHierarchy;
	}

	private void Start() {
		if (Trans.position.y < FloorLevel)
			FloorLevel = Trans.position.y;
	}

	private void Update() {
		Trans.localPosition += Speed * UnityEngine.Time.deltaTime;
		Trans.Rotate(AngleSpeed * UnityEngine.Time.deltaTime);
		bool stuck = false;

		Speed = Vector3.Scale(Speed + Gravity * UnityEngine.Time.deltaTime, Drag);

		if (UseBounce)
			if (Trans.localPosition.y <= FloorLevel && Speed.y < 0) {
				stuck = true;
				Trans.localPosition = Trans.localPosition.SetY(-0.005f + FloorLevel);
				Speed = Vector3.Scale(Speed, BounseKoef);
			}

		for (int i = Spr.Length - 1; i >= 0; i--)
			Spr[i].color = new Color(1, 1, 1, 4 - 4 * Time / Life);

		if (Life > 0) {
			if (Time > Life)
				Destroy(gameObject);
			Time += UnityEngine.Time.deltaTime;
		} else {
			// Without a lifetime, only this component is removed, once the particle has landed and
			// its speed is under 0.1.
			if (stuck && Speed.sqrMagnitude < 0.01f) {
				Destroy(this);
			}
		}
	}
}
