/*
 * Shows a cookie on a tray once setEnemies reports at least four enemies. Taking it, through the
 * click handler or the Space key, triggers the player's SuperPunch and a flash. A chain of
 * coroutines gives the cookie, takes it back after timeToTakeCookie, then waits
 * minTimeBetweenCookie before iCanSpawn allows another. First-cookie mode pauses spawning and
 * keeps the cookie until it is clicked.
 */
using UnityEngine;
using System.Collections;

public class VassoioHandler : MonoBehaviour {
	public Animator cookieAnim;
	public Animator firstCookieBack;
	public GameObject manina1,manina2,manina3;
	private bool superpower;
	public static bool clicked;
	public Animator flashAnimator;
	private bool cookieAvaiable;
	public float minTimeBetweenCookie = 5f;
	private bool iCanSpawn = true;
	public int currentEnemies;
	private GameManager gameManager;

	private bool primoCookie;
	public static float timeToTakeCookie = 1.5f;
	public static bool primaPartita = true;


	void Start () {

		gameManager = FindObjectOfType<GameManager>().GetInstance();

		manina1.SetActive(false);
		manina2.SetActive(false);
		manina3.SetActive(false);

		// Static, so only the first game after launch forces first-cookie mode; later games use it
		// while the best score is at most 40.
		if(primaPartita) {
			primaPartita = false;
			primoCookie = true; 

		} else if (gameManager.GetBestScore() <=40) {
			primoCookie = true;
			
		}else{
			primoCookie = false;
		}
	}

	public void setEnemies(int en){
		currentEnemies = en;
	}


	public void cookieClicked(){
		if (!clicked) {		
			AkSoundEngine.PostEvent("CookieEat",this.gameObject);
			clicked = true;
			cookieAnim.SetTrigger ("Clicked");
			manina1.SetActive (false);
			manina2.SetActive (false);
			manina3.SetActive (false);
			superpower = true;
			Player player = FindObjectOfType<Player> ().GetComponent<Player> ();
			player.SuperPunch ();
			flashAnimator.SetTrigger ("Flash");

			if (primoCookie) {

				// First-cookie mode carries on to the next cookie only while the current score is
				// at most 40.
				if(gameManager.GetCurrentScore()<=40) {
					primoCookie = true;
				} else {
					primoCookie = false;
				}

				GameObject.Find("SpawnManager").SendMessage("play");
				firstCookieBack.Play ("Exit");
				// In first-cookie mode the cooldown starts here, because iCanTakeCookie skips it.
				StartCoroutine (iCanSpawnAgain ());
			}
		}
	}

	void Update () {

		if(Input.GetKey(KeyCode.Space) && cookieAvaiable == true) {
			cookieClicked();

		}

		if (currentEnemies >= 4 && iCanSpawn) {
			iCanSpawn = false;
			StartCoroutine (iCanGiveCookie ());
		}
			
	}

	IEnumerator iCanGiveCookie() {
		yield return new WaitForSeconds(0);
		GiveCookie ();
		StartCoroutine (iCanTakeCookie());
	}

	IEnumerator iCanTakeCookie(){
		yield return new WaitForSeconds (timeToTakeCookie);
		// With the defaults, a normal cookie stays for 1.5 s and the next can appear no sooner
		// than 5 s later, 6.5 s after this one appeared.
		if (!primoCookie) {
			TakeCookie();
			StartCoroutine (iCanSpawnAgain ());
		}
	}
		
	IEnumerator iCanSpawnAgain() {
		yield return new WaitForSeconds (minTimeBetweenCookie);
		iCanSpawn = true;
	}
		



	void GiveCookie(){
		AkSoundEngine.PostEvent("CookieAppears",this.gameObject);

		if (primoCookie) {
			GameObject.Find("SpawnManager").SendMessage("pause");
			firstCookieBack.Play ("Enter");
		}

		cookieAvaiable = true;
		clicked = false;
		superpower = false;

		int rand;

		if (primoCookie) {
			rand=0;
		} else {
			// With int bounds the upper value 3 is excluded, giving 0, 1 or 2; first-cookie mode
			// always uses 0.
			rand=Random.Range (0, 3);
		}

		if(rand == 0){
			cookieAnim.SetTrigger ("DxUp");
			manina1.SetActive (true);
		}
		else if(rand == 1){
			cookieAnim.SetTrigger ("SxUp");
			manina2.SetActive (true);
		}
		else if(rand == 2){
			cookieAnim.SetTrigger ("Down");
			manina3.SetActive (true);
		}
	}

	void TakeCookie(){
		// A clicked cookie is left to its Clicked animation.
		if (!clicked) {
			cookieAvaiable = false;
			superpower = false;
			cookieAnim.SetTrigger ("NotClicked");
		}
	}
}
