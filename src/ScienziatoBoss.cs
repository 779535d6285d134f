/*
 * Runs a boss that throws vials in a timed loop. Start places it at a fixed point, spawns the
 * rotation prefab and starts intro, which waits a second before the first attack. Each attack
 * detaches the boss, decrements cont, turns the boss to face away from the centre and fires the
 * "attack" animation trigger. throwBoccietta throws a vial, attaches the boss to the spawned
 * rotation object and schedules the next attack. A red vial touching the boss starts its death,
 * and die scores and removes both objects.
 */
using UnityEngine;
using System.Collections;

public class ScienziatoBoss : MonoBehaviour {

	// Use this for initialization
	public GameObject introAnimation;
	public GameObject rotation, fialettarossa, fialettablu;
	public Transform fireSpawn;
	private GameObject rotationOb;
	public int cont = 5;
	public float timeBetweenAttack;
	private GameManager gameManager;

	void Start () {
		gameManager = GameObject.FindObjectOfType<GameManager> ().GetInstance ();
		StartCoroutine (intro());
		transform.position = new Vector3 (0.15f, -6.51f, 0f);
		rotationOb =  Instantiate (rotation, Vector3.zero, Quaternion.identity) as GameObject;
	}

	IEnumerator intro(){
		Instantiate (introAnimation, Vector3.zero, Quaternion.identity);
		yield return new WaitForSeconds (1.0f);
		StartCoroutine (attack ());
	}

	void throwBoccietta(){
		// attack decrements cont before each throw, so with the default of 5 the first four vials
		// are blue (cont 4 to 1) and the red one comes at 0.
		if (cont > 0) {
			Instantiate (fialettablu, fireSpawn.position, Quaternion.identity);
		} else {
			Instantiate (fialettarossa, fireSpawn.position, Quaternion.identity);
		}
		// The boss rides the spawned rotation object, found by its clone name, until the next
		// attack sets parent to null.
		transform.parent = GameObject.Find ("rotation(Clone)").transform;
		transform.rotation.Set (0, 0, 45, 0);
		StartCoroutine (attack());//una volta tirata la palla parte in automatico il secondo attacco per evitare delay
	}

	IEnumerator attack () {
		yield return new WaitForSeconds (timeBetweenAttack);
		transform.parent = null;
		cont--;
		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);

		GetComponent<Animator> ().SetTrigger ("attack");
	}

	void OnTriggerEnter2D(Collider2D coll){
		// Unity appends "(Clone)" to instantiated names, so this matches spawned red vials.
		if(coll.gameObject.name == "fialettaRossa(Clone)") {
			transform.parent = null;
			GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
			GetComponent<Animator> ().SetTrigger ("die");
		}
	}

	void deathSound(){
		AkSoundEngine.PostEvent ("MadDoctordeath", gameObject);
	}

	void die(){
		gameManager.ScoreNewPoint (25 * gameManager.GetGameRun ());
		Destroy (rotationOb);
		Destroy (this.gameObject);
	}

	void sound(){
		AkSoundEngine.PostEvent ("MadDoctorLaughter", gameObject);
	}
}
