/*
 * Runs a boss that alternates fireball throws with teleports between three named spawn points.
 * intro shows the intro animation, waits two seconds and starts attack, which calls itself again
 * after each cycle for as long as alive stays true. pallaDiFuoco spends one life per fireball it
 * spawns. Once life reaches zero, the next teleport sends the boss to a fixed spot and stops
 * teleporting. A "fireBall(Clone)" touching the boss clears alive and starts the death animation,
 * and die adds the score.
 */
using UnityEngine;
using System.Collections;

public class gaga_movement : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindObjectOfType<GameManager> ().GetInstance ();

		spawnPoints = new Transform[3];
		spawnPoints[0] = GameObject.Find("bossSpawn1").gameObject.transform; 
		spawnPoints[1] = GameObject.Find("bossSpawn2").gameObject.transform; 
		spawnPoints[2] = GameObject.Find("bossSpawn3").gameObject.transform;
		i = Random.Range(0, spawnPoints.Length);

		StartCoroutine (intro ());
	}

	void OnTriggerEnter2D(Collider2D collider){
		// The clone name matches instances spawned from the fireBall prefab.
		if(collider.name == "fireBall(Clone)" ){
			alive = false;
			GetComponent<Animator>().SetTrigger("die");
		}
	}

	void sound(){
		AkSoundEngine.PostEvent ("gagafireball", gameObject);
	}

	// Update is called once per frame
	void Update () {
		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);
	}

	void pallaDiFuoco(){
		life--;
		Instantiate (fireBall, transform.position, transform.rotation);
	}

	IEnumerator intro () {
		Instantiate (introAnimation, new Vector3(0.85f, 0.632f, 0), Quaternion.identity);
		yield return new WaitForSeconds (2.0f);
		StartCoroutine (attack ());
	}

	IEnumerator teleport () {
		GetComponent<Animator> ().SetTrigger ("teleportoff");
		yield return new WaitForSeconds (0.7f);
		// With the default life of 3, after three pallaDiFuoco calls the next teleport takes the
		// else branch and sets stopTeleport.
		if (life > 0) {
			transform.position = spawnPoints [i].position;
			// Spawn points are used in turn from a random start; for example, starting at 2 gives
			// 2, 0, 1.
			i = (i + 1) % spawnPoints.Length;
		} 
		else {
			transform.position = new Vector3 (0, -6.5f, -9);
			stopTeleport = true;
			GetComponent <Collider2D> ().enabled = true;
		}
		GetComponent<Animator> ().SetTrigger ("teleporton");

		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);
	}

	void teleportOnSound() {
		AkSoundEngine.PostEvent ("bossappears", gameObject);
	}

	void deathSound() {
		AkSoundEngine.PostEvent ("gagadeath", gameObject);
	}

	void teleportOffSound() {
		AkSoundEngine.PostEvent ("gagadisappears", gameObject);
	}

	IEnumerator attack () { //sequence of fireball
		// When alive is false, no new step is scheduled, so the attack chain ends.
		if (alive) {
			yield return new WaitForSeconds(0.5f);
			GetComponent<Animator> ().SetTrigger ("fireBall");

			if (!stopTeleport) {
				yield return new WaitForSeconds (1.0f);
				StartCoroutine (teleport ());
			}

			yield return new WaitForSeconds (0.8f);

			StartCoroutine (attack ());
		}
	}

	void die(){
		gameManager.ScoreNewPoint (20*gameManager.GetGameRun ());
		Destroy (this.gameObject);
	}

	private Transform[] spawnPoints;
	public GameObject introAnimation;
	public GameObject fireBall;
	public Transform fireSpawn;
	private int i;
	private bool alive = true;
	private bool stopTeleport;
	public float timeBetweenAttack;
	public int life = 3;
	private GameManager gameManager;
}
