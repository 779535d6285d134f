/*
 * Copies the current and best score into paired front and back labels every physics step. It shows
 * the new-record marker once the current score passes the best score read at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
	GameManager gameManager;

	public Text scoreDavanti;
	public Text scoreDietro;
	public Text highscoreDavanti;
	public Text highscoreDietro;
	public Text panelScoreDavanti;
	public Text panelScoreDietro;

	public GameObject newScore;

	int oldHighscore;

	void Start()
	{
		gameManager = FindObjectOfType<GameManager>().GetInstance();
		// Read once, so the marker keeps comparing against the record from before this run even if
		// the best score changes during play.
		oldHighscore = gameManager.GetBestScore();
	}

    void FixedUpdate()
    {
		int currentScore = gameManager.GetCurrentScore();
		int BestScore = gameManager.GetBestScore();

		if(currentScore > oldHighscore)
		{
			newScore.SetActive(true);
		}
		else
		{
			newScore.SetActive(false);
		}

		scoreDavanti.text = "" + currentScore;
		scoreDietro.text = "" + currentScore;
		highscoreDavanti.text = "" + BestScore;
		highscoreDietro.text = highscoreDavanti.text;
		panelScoreDavanti.text = "" + currentScore;
		panelScoreDietro.text = panelScoreDavanti.text;
	}
}
