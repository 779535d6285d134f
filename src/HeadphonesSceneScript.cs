using UnityEngine;

public class HeadphonesSceneScript : MonoBehaviour
{

	public GameObject text;
	private float on = 1.0f;
	private float off = 0.4f;
	
	private bool visible = false;
	private float current = 1.0f;

	void Start () {
		// Leaves for the Intro scene after 3 seconds, whatever the blink state.
		Invoke("LoadIntro", 3);
		StartCoroutine(onOff());
	}
	
	/// <summary>
	/// Text blinks: shown for 1 second, then hidden for 0.4 seconds, restarting itself each cycle.
	/// </summary>
	System.Collections.IEnumerator onOff () {
		yield return new WaitForSeconds(current);

		text.SetActive (visible);
		visible = !visible;

		if (visible == false)
			current = on;
		else current = off;

		StartCoroutine(onOff());
	}

	public void LoadIntro(){
		Application.LoadLevel("Intro");
	}

}
