/*
 * Leaves the intro for the Menu scene, either on a click or automatically after 15 seconds. Both
 * paths hide the intro, spawn the loading prefab and wait one second before loading
 * asynchronously.
 */
using UnityEngine;

public class JumpOpening : MonoBehaviour {
	
	private AsyncOperation async = null;
	/// <summary>
	/// Shared by the click and the timer, so whichever fires first starts the only load.
	/// </summary>
	private bool pressed = false;

	public GameObject intro;
	public GameObject loadingPrefab;

	void OnMouseDown() {
		if ( !pressed) {

			pressed = true;
			intro.SetActive(false);
			Instantiate (loadingPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
			StartCoroutine (loadingBar ());
		}
	}

	void Start() {
		StartCoroutine("Delay");
	}

	private System.Collections.IEnumerator Delay()
	{
		// If the player already clicked, the timer finds pressed set and does nothing.
		yield return new WaitForSeconds (15);
		if ( !pressed) {
			
			pressed = true;
			intro.SetActive (false);
			Instantiate (loadingPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
			StartCoroutine (loadingBar ());
		}
	}

	private System.Collections.IEnumerator loadingBar()
	{
		yield return new WaitForSeconds (1);
		async = Application.LoadLevelAsync("Menu");
		yield return async;
	}
}
