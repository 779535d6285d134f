/*
 * Turns the carpet object one face step at a time: the arrow keys or SxDown/DxDown shift a target
 * Z angle, and Update eases the rotation toward it every frame.
 */
using UnityEngine;

public class RotateWithTouch : MonoBehaviour {

	public static bool shouldRotate = true;
	public static bool shouldRotateSX = true;
	public static bool shouldRotateDX = true;
	public int faces;
	public float turnSpeed;
	
	public GameObject tappeto;
	
	private float targetAngle;        
	private Vector3 oldMousePos;

	private Transform myTransform;
	GameManager gameManager;
     
	void Start () {
		gameManager = FindObjectOfType<GameManager>().GetInstance();
		targetAngle = tappeto.transform.rotation.eulerAngles.z;
		myTransform = tappeto.transform;
		shouldRotate = true;
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			// Integer division, so with faces = 7 the step is 51 degrees, not 51.4. The keys skip
			// the static flags and CarpetSpin.
			targetAngle += 360 / faces;
			AkSoundEngine.PostEvent("Swipe", gameObject);
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			targetAngle -= 360 / faces;
			AkSoundEngine.PostEvent("Swipe", gameObject);
		}
		
		// Each frame closes the fraction turnSpeed * deltaTime of the remaining gap, which gives
		// an eased stop.
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(0, 0, targetAngle), turnSpeed * Time.deltaTime);
	}

	public void SxDown() {
		// Both the global flag and this direction's flag must be true.
		if (shouldRotate && shouldRotateSX) {
			gameManager.events.CarpetSpin();
			targetAngle -= 360 / faces;
			AkSoundEngine.PostEvent ("Swipe", gameObject);
		}
	}
	public void DxDown() {
		if (shouldRotate && shouldRotateDX) {
			gameManager.events.CarpetSpin();
			targetAngle += 360 / faces;
			AkSoundEngine.PostEvent ("Swipe", gameObject);
		}
	}        
}
