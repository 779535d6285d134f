/*
 * On the first click, hides the menu and GUI, spawns the loading prefab, waits one second, then
 * loads the Game scene asynchronously. Later clicks are ignored.
 */
using UnityEngine;

public class JumpMenu : MonoBehaviour {

	private AsyncOperation async = null;
	private bool pressed = false;

	public GameObject menu;
	public GameObject loadingPrefab;
	public GameObject gui;

	void OnMouseDown() {
		if ( !pressed) {
			pressed = true;

			menu.SetActive(false);
			gui.SetActive(false);
			Instantiate (loadingPrefab, new Vector3 (0f, 0f, 0f), Quaternion.identity);
			StartCoroutine (loadingBar ());
		}
	}

	private System.Collections.IEnumerator loadingBar()
	{
		yield return new WaitForSeconds (1);
		async = Application.LoadLevelAsync("Game");
		yield return async;
	}
}
