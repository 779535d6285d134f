/*
 * Continues a lost match from the save-me panel, either through a rewarded video or by spending
 * extra lives. Both paths send ContinueGame to PlayerSkinContainer, re-enable rotation, restart
 * the enemies, and hide this panel and the game-over panel. PlayerDeath sets boss before showing
 * the panel, and boss decides how the enemies restart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PannelloSaveMeScript : MonoBehaviour {
	private Animator anim;
	public Animator gameOverPanelAnim;
	GameManager gameManager;
	/// <summary>
	/// One-shot guard: nothing in this class clears it, so the video can be requested once per
	/// panel lifetime.
	/// </summary>
	bool giaPremuto=false;
	public GameObject cookie;
	public GameObject cookieX;
	Component[] cookieText;
	Component[] cookieXText;
	public GameObject pauseButton;
	public bool boss;


	// Use this for initialization
	void Start () {
		gameManager=FindObjectOfType<GameManager>().GetInstance();
		anim=gameObject.GetComponent<Animator>();
		int cont=gameManager.GetExtralifeCount();
		cookieText = cookie.GetComponentsInChildren<Text> ();
		foreach (Text txt in cookieText) {
			txt.text="x"+cont+" left";	
		}

		cookieXText = cookieX.GetComponentsInChildren<Text> ();		
		foreach (Text txt in cookieXText) {
			txt.text="x"+gameManager.GetExtraLifeCost();	
		}
	}

	public void VideoRestart(){
		if(!giaPremuto){
			giaPremuto=true;
			gameManager.ads.ShowRewardedVideo (this);
		}
	}

	public void VideoRestartSuccess(){
		gameManager.events.ContinueMatchWithVideo ();
		GameObject.Find ("PlayerSkinContainer").SendMessage ("ContinueGame");
		RotateWithTouch.shouldRotate=true;
		StartCoroutine (restartEnemies ());
		pauseButton.SetActive (true);
		anim.Play("Invisible");
		gameOverPanelAnim.Play("Invisible");
	}

	public void BiscottoRestart(){
		int cont=gameManager.GetExtralifeCount();

		// Lives are spent only when enough remain: 3 lives at a cost of 2 leaves 1 and continues,
		// while 1 life at a cost of 2 gives -1 and does nothing.
		if (cont - gameManager.GetExtraLifeCost () >= 0) {
			gameManager.UsaExtralife ();
			cont = gameManager.GetExtralifeCount ();
			foreach (Text txt in cookieText) {
				txt.text = "x" + cont + " left";	
			}

			foreach (Text txt in cookieXText) {
				txt.text="x"+gameManager.GetExtraLifeCost();	
			}

			gameManager.events.ContinueMatchWithBiscotto ();
			GameObject.Find ("PlayerSkinContainer").SendMessage ("ContinueGame");
			RotateWithTouch.shouldRotate=true;
			StartCoroutine (restartEnemies ());
			pauseButton.SetActive (true);
			anim.Play ("Invisible");
			gameOverPanelAnim.Play ("Invisible");
		}
	}

	IEnumerator restartEnemies(){
		// The zero wait resumes on a later frame. Without a boss, SuperPunch clears the screen and
		// restarts the spawner itself; with a boss, only the spawner that PlayerDeath paused is
		// resumed.
		yield return new WaitForSeconds (0f);
		Player player=FindObjectOfType<Player>().GetComponent<Player>();	

		if (!boss) {
			player.SuperPunch ();
		} else {
			GameObject.Find("SpawnManager").SendMessage("play");
		}
	}
}
