/*
 * Chooses at scene start between a daily roulette screen and the gameplay tutorial, then drives
 * the tutorial from Update and the two tap handlers. When the first enemy reaches the carpet,
 * spawning pauses and only left rotation is allowed. Two left taps then switch to right only, and
 * two right taps unlock both and resume spawning. One tap counter, shared by both handlers,
 * enforces that order.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class TutorialManager : MonoBehaviour {

	// PRIVATE
	private GameManager gameManager;

	// PUBLIC
	public GameObject tastoRoulette;
	public Animator contenitoreRoulette;
	public Animator dailyPrize;
	public GameObject CanvasRoulette1;
	public GameObject CanvasRoulette2;
	public GameObject tastoR;
	public GameObject tastoR1;
	public GameObject maninaRoulette;
	public GameObject tastoPausa;
	public GameObject score;
	public EnemyPool enemyPool;
	private bool tutorial;
	private bool faiVedere = true;
	private bool tapSX = true;
	private bool tapDX = true;

	private int tap;
	/// <summary>
	/// Static, so it keeps its value when the scene is reloaded; TutorialDX clears it when the
	/// tutorial completes.
	/// </summary>
	public static bool primaPartita = true;
	public static bool faiVedereTutorial;

	private bool freccette;


	// INIT
	void Start () {
		
		
		gameManager = FindObjectOfType<GameManager>().GetInstance();

		// Roulette branch: spawning is paused and tutorial stays false, so both tap handlers
		// ignore input until VaiAvanti reloads the scene.
		if(gameManager.isRouletteSpinAvailable()){
			AkSoundEngine.PostEvent("WheelAppears", this.gameObject);

			tastoPausa.SetActive(false);

			contenitoreRoulette.Play("Visible");
			dailyPrize.Play("Enter");
			this.gameObject.GetComponent<Animator>().Play("Invisible");
			GameObject.Find("SpawnManager").SendMessage("pause");
			tastoRoulette.SetActive(true);

			score.SetActive(false);

			maninaRoulette.SetActive(true);

			tutorial = false;

		}else{
			contenitoreRoulette.Play("Invisible");
			dailyPrize.Play("Invisible");
			tastoRoulette.SetActive(false);
			score.SetActive(true);
			maninaRoulette.SetActive(false);
			tutorial = true;
		}

		if(tutorial) {
			
			// Returning players skip the guided steps. For example, with a best score of 30,
			// primaPartita cleared and faiVedereTutorial unset, only the persistent arrows show
			// and both rotations stay free.
			if(gameManager.GetBestScore()<=15 || primaPartita || faiVedereTutorial) {
				// REGISTRA T1
				GameAnalytics.NewDesignEvent("Tutorial:gameplay:start");
				faiVedere=true;
			} else {
				faiVedere = false;

				RotateWithTouch.shouldRotateSX=true;
				RotateWithTouch.shouldRotateDX=true;
				freccette=true;
				tapSX = true;
				tapDX = true;

				this.gameObject.GetComponent<Animator>().Play("PersistentFreccette");
			}
		}
	}


	// UPDATE
	void Update () {

		int currentScore=gameManager.GetCurrentScore();
		int bestScore = gameManager.GetBestScore();

		int enemiesInCarpet = enemyPool.enemiesInCarpet;

		// Runs once, because faiVedere is cleared. Taps become countable and only left rotation is
		// allowed until TutorialSX counts two taps.
		if (enemiesInCarpet >= 1 && faiVedere == true) {
			tapSX=false;
			tapDX=false;
			tastoPausa.SetActive(false);
			faiVedere = false;
			freccette=true;
			GameObject.Find("SpawnManager").SendMessage("pause");


			this.gameObject.GetComponent<Animator>().Play("StartSX");
			RotateWithTouch.shouldRotateSX=true;
			RotateWithTouch.shouldRotateDX=false;
			tapSX=false;
			tapDX=false;
		}

		// The arrows fade at score 15 when the best score is at most 15, otherwise at 5; freccette
		// makes the fade play only once.
		if (bestScore <= 15 && currentScore >= 15 && freccette == true) {
			freccette = false;
			this.gameObject.GetComponent<Animator> ().Play ("FadeFreccette");

		}else if (bestScore > 15 && currentScore >= 5 && freccette == true) {
			freccette = false;
			this.gameObject.GetComponent<Animator> ().Play ("FadeFreccette");
		}
	}
		
	/// <summary>
	/// Reloading the scene makes Start run again and pick its branch afresh.
	/// </summary>
	public void VaiAvanti() {
		gameManager.SpinRouletteCompleted ();
		Application.LoadLevel("Game");
	}


	public void TutorialSX() {
		if (tutorial == true && tapSX == false) {
			tap++;
			if(tap==1) {
				this.gameObject.GetComponent<Animator>().Play("FadeSX");
				this.gameObject.GetComponent<Animator>().SetTrigger("First");
			} else if (tap==2) {
				this.gameObject.GetComponent<Animator>().Play("FadeSX");
				this.gameObject.GetComponent<Animator>().SetTrigger("Second");
				RotateWithTouch.shouldRotateDX=true;
				RotateWithTouch.shouldRotateSX=false;
				tapSX = true;
			}
		}
	}

	public void TutorialDX() {
		// In this class shouldRotateDX is only re-enabled on the second left tap, so tap reaches 3
		// and 4 here, not 1 or 2.
		if (tutorial == true && tapDX == false && RotateWithTouch.shouldRotateDX) {
			tap++;
			if(tap==3) {
				this.gameObject.GetComponent<Animator>().Play("FadeDX");
				this.gameObject.GetComponent<Animator>().SetTrigger("First");
			} else if (tap==4) {
				this.gameObject.GetComponent<Animator>().Play("FadeDX");
				this.gameObject.GetComponent<Animator>().SetTrigger("Second");
				RotateWithTouch.shouldRotateDX=true;
				RotateWithTouch.shouldRotateSX=true;
				tapDX = true;
				tastoPausa.SetActive(true);
				GameObject.Find("SpawnManager").SendMessage("play");
				primaPartita = false;

				// REGISTRA T2
				GameAnalytics.NewDesignEvent("Tutorial:gameplay:completed");
			}
		}


	}
		


}
