/*
 * Loads the scene named in sceneToLoad on a click or through loadScene. The first call hides the
 * listed objects, skipping null entries, spawns the loading prefab, waits one second and loads
 * asynchronously.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	private AsyncOperation async = null;
	private bool pressed = false;

	public GameObject[] objectToHide;
	public GameObject loadingPrefab;
	public string sceneToLoad;

	private GameManager gameManager;
	
	void Start() {
		gameManager = FindObjectOfType<GameManager>().GetInstance();
	}

	void OnMouseDown() {
		loadScene ();
	}

	public void loadScene() {
		// Set once and never cleared, so repeated calls start no second load.
		if ( !pressed) {
			pressed = true;

			if ( objectToHide != null ) {
				foreach (GameObject obj in objectToHide) {
					if ( obj != null ) {
						obj.SetActive (false);
					}
				}
			}
			Instantiate (loadingPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
			StartCoroutine(loadingBar());
		}
	}
	
	private System.Collections.IEnumerator loadingBar()
	{
		yield return new WaitForSeconds(1);
		async = Application.LoadLevelAsync(sceneToLoad);
		yield return async;
	}
}
