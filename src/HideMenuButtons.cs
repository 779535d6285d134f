/*
 * Hides both assigned buttons at start while the saved best score is zero or less, that is, before
 * the player has ever scored.
 */
using UnityEngine;

public class HideMenuButtons : MonoBehaviour {

	public GameObject button1;
	public GameObject button2;

	private GameManager gameManager;

	void Start ()
	{
		gameManager = FindObjectOfType<GameManager>().GetInstance();
		if ( gameManager.GetBestScore() <= 0 ) {
			button1.SetActive (false);
			button2.SetActive (false);
		}

	}
}
