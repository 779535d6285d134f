/*
 * Plays the character's sounds and its special attack. Other scripts set the suono flags, and
 * Update consumes each flag once, clears it and starts a coroutine that posts an AkSoundEngine
 * event named from nome plus a suffix. SuperPunch pauses the spawner and disables the trigger.
 * After 0.8 s it kicks every enemy-tagged object, and after 1.2 s it resumes the spawner with the
 * trigger back on.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	public string nome="Johnny";
	public bool suonoMazza=false;
	public bool suonoSide=false;
	public bool suonoDeath=false;
	private Animator playerAnimator;
	GameManager gameManager;
	public bool sideFX=false;
	public GameObject trigger;


	// Use this for initialization
	void Start () {
		gameManager=FindObjectOfType<GameManager>().GetInstance();
		playerAnimator=gameObject.GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {
		// Without sideFX a front or a side hit posts the same "Hit" event, and both flags set
		// together still give one event; with sideFX each flag posts its own event.
		if (!sideFX) {
			if(suonoMazza || suonoSide){
				suonoMazza=false;
				suonoSide=false;
				StartCoroutine("Sound");
			}					
		} else {
			if(suonoMazza){
				suonoMazza=false;
				StartCoroutine("CenterSound");
			}
			if(suonoSide){
				suonoSide=false;
				StartCoroutine("SideSound");
			}
		}

		if(suonoDeath){
			suonoDeath=false;
			StartCoroutine("Death");				
		}
	}

	void shake(){
		GameObject.Find ("Main Camera").SendMessage ("Shake");
	}

	void shakeShort(){
		GameObject.Find ("Main Camera").SendMessage ("Shake2");
	}

	public void SuperPunch(){
		GameObject.Find("SpawnManager").SendMessage("pause");
		playerAnimator.SetTrigger ("SuperPunch");
		gameManager.events.SuperPunch (gameManager.GetCurrentPlayerSkinElement().id);
		trigger.SetActive (false);
		AkSoundEngine.PostEvent(nome+"Special",gameObject);
		StartCoroutine (unpause());
		StartCoroutine (kickAll ());
	}

	IEnumerator kickAll(){
		yield return new WaitForSeconds (0.8f);
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("enemy")){
			// DontRequireReceiver lets tagged objects without a kicked handler be skipped without
			// an error.
			go.SendMessage ("kicked", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void DestroyAfterDie(){
		// Destroys the parent object, not just this one, after 0.1 s.
		Destroy(gameObject.transform.parent.gameObject,0.1f);
	}

	IEnumerator unpause(){
		yield return new WaitForSeconds (1.2f);
		GameObject.Find("SpawnManager").SendMessage("play");
		trigger.SetActive (true);
		
	}

	IEnumerator Sound() {
		yield return new WaitForSeconds(0f);
		AkSoundEngine.PostEvent(nome+"Hit",gameObject);
	}

	IEnumerator SideSound() {
		yield return new WaitForSeconds (0f);
		AkSoundEngine.PostEvent(nome+"SideHit",gameObject);
	}

	IEnumerator CenterSound() {
		yield return new WaitForSeconds (0f);
		AkSoundEngine.PostEvent(nome+"FrontalHit",gameObject);
	}

	IEnumerator Death() {
		yield return new WaitForSeconds (0f);
		AkSoundEngine.PostEvent(nome+"Death",gameObject);
	}




}
