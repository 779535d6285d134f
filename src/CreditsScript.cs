using UnityEngine;

public class CreditsScript : MonoBehaviour {

	public GameObject crediti;
	/// <summary>
	/// Static, so it is shared across all instances. Start hides the credits and resets it.
	/// </summary>
	public static bool faiVedere = false;
	public GameObject scorePanel;
	public GameObject highscore;
	public GameObject retry;

	// Use this for initialization
	void Start () {
		crediti.SetActive (false);
		faiVedere = false;
	}
	
	public void faiVedereCrediti () {
		// Each call flips between showing the credits and showing the score, highscore and retry
		// panels.
		faiVedere = !faiVedere;
		if (faiVedere) {
			crediti.SetActive (true);
			scorePanel.SetActive (false);
			highscore.SetActive (false);
			retry.SetActive (false);
		} else {
			crediti.SetActive (false);
			scorePanel.SetActive (true);
			highscore.SetActive (true);
			retry.SetActive (true);
		}
	}
}
