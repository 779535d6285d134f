/*
 * Activates the pause object at start, hides it on request, and asks the ad wrapper for an
 * interstitial when the game-over panel is entered.
 */
using UnityEngine;

public class ShowInterstitial : MonoBehaviour {
	
	GameManager gameManager;

	public GameObject pausa;

	// Use this for initialization
	void Start ()
	{
		gameManager = FindObjectOfType<GameManager>().GetInstance();

		pausa.SetActive(true);
	}

	public void GameOverPanelEntered()
	{
		gameManager.ads.ShowInterstitial();
	}

	public void NascondiPausa()
	{
		pausa.SetActive(false);
	}
}
