/*
 * Kills the player when an enemy or boss touches this trigger. It turns off the player's
 * colliders, hides the shadow, flags the death sound, optionally flings the player, pauses the
 * spawner and ends the match. Die runs after delayToDie, and ShowGameOverPanel runs after a
 * further delay. OnEnable gives a one-second spawn grace by keeping this collider off.
 */
using UnityEngine;
using System.Collections;

public class PlayerDeath : MonoBehaviour {
	public Player player;
	public GameObject shadow;
	public Collider2D[] triggers;
	public bool throwPlayerAway;
	public Sprite volando;
	public float delayToDie;
	public float showGameOverPanelAfterDieDelay;
	float force = 400.0f;
	GameManager gameManager;
	GameObject antiBiscotto;

	void Start(){
		gameManager=FindObjectOfType<GameManager>().GetInstance();
		// Cached here because GameObject.Find only returns active objects, and this one stays
		// inactive until Die turns it back on.
		antiBiscotto = GameObject.Find ("AntiBiscotto");
		antiBiscotto.SetActive (false);
		
	}



	//Se si attiva il player mentre una delle due corna è disattivato questo script fa in modo che si riattivino
	void OnEnable(){
		GetComponent<Collider2D>().enabled = false;//disattivo le corna allo spawn del player
		StartCoroutine(attivaColliders());			//riattivo le corna un secondo dopo lo spawn
	}

	IEnumerator attivaColliders(){
		yield return new WaitForSeconds(1.0f);
		GetComponent<Collider2D>().enabled = true;
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (!(collider.tag == "enemy" || collider.tag == "boss")) {
			return;
		}

        DeathCheck dc = collider.GetComponent<DeathCheck>();
        if (dc != null) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent ("Death:" + dc.enemyName);
        }

		GetComponent<Collider2D>().enabled = false;
		// The grandparent's collider and every listed trigger also go off, so no further contact
		// fires while dying.
		transform.parent.transform.parent.gameObject.GetComponent<Collider2D>().enabled = false;
		for(int t = 0;t < triggers.Length;t++){
			triggers[t].enabled = false;
		}
		shadow.SetActive(false);
		player.suonoDeath=true;
        if(throwPlayerAway) {
            player.gameObject.GetComponent<Animator>().enabled = false;
            player.gameObject.GetComponent<SpriteRenderer>().sprite = volando;
            // Force points away from the enemy: an enemy at (2,0) and the player at (0,0) give dir
            // (1,0), pushed with (-400,0).
            Vector3 dir = (collider.gameObject.transform.position - player.transform.parent.transform.position);
            dir.Normalize();
            player.transform.parent.gameObject.GetComponent<Rigidbody2D>().AddForce(dir*-force);
        }

        GameObject.Find("SpawnManager").SendMessage("pause");
		Invoke("Die",delayToDie);
		gameManager.EndCurrentMatch();
	}


	void Die(){		
		// Stops the flight and re-enables the Animator that the throw disabled, so the Die trigger
		// can play.
		player.transform.parent.gameObject.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		player.gameObject.GetComponent<Animator>().enabled = true;
		player.gameObject.GetComponent<Animator>().SetTrigger("Die");
		antiBiscotto.SetActive (true);
		Invoke("ShowGameOverPanel",showGameOverPanelAfterDieDelay);
		FaiVedereTutorial ();
	}


	void ShowGameOverPanel(){
		GameObject pannelloSaveMe=GameObject.Find("PannelloSaveMe");
		GameObject gameOver=GameObject.Find("GameOverPanel");
		
		// When a continue is allowed, the save-me panel enters and the game-over panel plays its
		// slow variant.
		if(gameManager.continueCurrentMatch){
			pannelloSaveMe.GetComponent<Animator>().SetTrigger("Enter");
			if(GameObject.FindGameObjectWithTag("boss") == null){
				pannelloSaveMe.GetComponent<PannelloSaveMeScript>().boss=false;
			}else{
				pannelloSaveMe.GetComponent<PannelloSaveMeScript>().boss=true;
			}
			gameOver.GetComponent<Animator>().Play("SlowEnter");
		}else{
			gameOver.GetComponent<Animator>().SetTrigger("Enter");
		}
		RotateWithTouch.shouldRotate=false;
	}

	void FaiVedereTutorial(){
		// A last score of 10 or less marks the tutorial to show again; 11 or more clears it.
		if (gameManager.GetLastScore() <= 10)
			TutorialManager.faiVedereTutorial = true;
		else
			TutorialManager.faiVedereTutorial = false;

	}
}
