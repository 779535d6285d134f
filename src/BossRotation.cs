using UnityEngine;

public class BossRotation : MonoBehaviour {
	
	// Use this for initialization
	public int faces;
	public float turnSpeed;
	private float targetAngle;
	private Vector3 oldMousePos;
	public int verse;
	public float deltaRotation = 0.5f;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The target angle keeps advancing; verse sets the direction (1 or -1) and 0 stops it.
		targetAngle += turnSpeed * Time.deltaTime * verse;
		// Slerp eases toward the target, so the actual rotation lags slightly behind targetAngle.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(0f, 0f, targetAngle), turnSpeed * Time.deltaTime);
	}
}
