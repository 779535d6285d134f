using UnityEngine;
using System.Collections;

public class BossMovement : MonoBehaviour {

	public float velocita = 2.0f;
	public int life = 3;
	public float waitToTeleportOn = 0.5f;
	public float waitToAttack = 1f;
	public bool invertedRoot;
	public GameObject introAnimation;

	private float vg = 3f;
	private GameObject pivotFittizioInternal;
	private GameObject tappeto;
	private Animator enemyAnimator;
	public bool move;
	private Transform[] spawnPoints;
	private int i;
	private GameManager gameManager;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindObjectOfType<GameManager> ().GetInstance ();

		// The scene must contain bossSpawn1 to bossSpawn3, otherwise Find returns null and Start
		// throws.
		spawnPoints = new Transform[3];
		spawnPoints[0] = GameObject.Find("bossSpawn1").gameObject.transform; 
		spawnPoints[1] = GameObject.Find("bossSpawn2").gameObject.transform; 
		spawnPoints[2] = GameObject.Find("bossSpawn3").gameObject.transform;
		// A random first spawn, after which teleports cycle through the points in order.
		i = Random.Range(0, spawnPoints.Length);

		//Se nel tappeto non stampiamo il boss nel tappeto ma fuori, occorre il pivotFittizio ovvero un gameObject creato per assegnargli un parent per mostrare il boss sul tappeto
		if (invertedRoot) {
			pivotFittizioInternal = GameObject.Find ("PivotCircleInternal");
		}
		tappeto = GameObject.Find("tappeto");

		enemyAnimator = GetComponent <Animator> (); 

		// Points the boss's up axis away from the centre, so it faces the carpet's middle.
		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);

		StartCoroutine (intro ());
	}

	IEnumerator intro () {
		// The intro plays for two seconds before the boss starts moving.
		Instantiate (introAnimation, new Vector3(0.85f, 0.632f, 0), Quaternion.identity);
		yield return new WaitForSeconds (2.0f);
		move = true;
	}



	/// <summary>
	/// The boss takes the carpet, or the inverse pivot, as its parent so it turns along with the
	/// carpet.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.tag == "tappeto" && !invertedRoot) { //Se non inverto prendiamo il tappeto e relativi piedini
			gameObject.transform.SetParent (tappeto.transform);
		} else if (collider.tag == "tappeto" && invertedRoot) { //Se inverto prendiamo il pivot inverso
			gameObject.transform.SetParent (pivotFittizioInternal.transform);
		}

		//controllo collisione con trigger personaggio
		if (collider.GetComponent<PlayerDeath> ()) {
			enemyAnimator.SetTrigger ("hit");
		}
	}

	/// <summary>
	/// Sent by PunchOut when the boss is punched. It only lowers life; the teleport-off animation is
	/// expected to disable the collider, which Update then reacts to.
	/// </summary>
	void hitted(){
		life--;
		GetComponent<Animator> ().SetTrigger ("teleportoff");
	}

	// Update is called once per frame
	void Update () {
		if (move) {
			// Moves straight toward the world origin at velocita units per second.
			float step = velocita * Time.deltaTime;
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, Vector3.zero, step);
		}				
		if (invertedRoot) {
			// The inverse pivot cancels the carpet's rotation, so children of the pivot stay still
			// in world space.
			pivotFittizioInternal.transform.rotation = Quaternion.Inverse(tappeto.transform.rotation);
		}

		// Once the collider is off and the boss is past radius 6.5, it dies on zero life and
		// teleports otherwise. Resetting move stops this check from firing again on later frames.
		if (!GetComponent<Collider2D> ().enabled && Mathf.Abs(Vector3.Distance (transform.position, Vector3.zero)) > 6.5f && life == 0 && move) { //quando è necessario far dissolvenza un attimo prima
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			move = false;
			GetComponent <Animator> ().SetTrigger ("die");
		}else
		if (Mathf.Abs(Vector3.Distance (transform.position, Vector3.zero)) > 6.5f && !GetComponent<Collider2D>().enabled && move ) { //quando è necessario far dissolvenza un attimo prima
			move = false; //bisogna stoppare il movimento orientare il nemico a centro tappeto e poi teletrasportarlo
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			GetComponent<Rigidbody2D> ().isKinematic = true;

			Vector3 lookPos = Vector3.zero;
			Vector3 vec = transform.position - lookPos;
			transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);

			StartCoroutine (teleport ());		
		}
	}

	void sound() {
		AkSoundEngine.PostEvent ("forbicionecut", gameObject);
	}

	void stop() {
		AkSoundEngine.PostEvent ("forbicionestop", gameObject);
	}

	void teleportOnSound() {
		AkSoundEngine.PostEvent ("bossappears", gameObject);
	}

	public void die() {
		Die ();
	}

	/// <summary>
	/// Waits, jumps to the next spawn point, waits again, then turns the collider back on so the
	/// boss can be hit.
	/// </summary>
	IEnumerator teleport () {
		yield return new WaitForSeconds (waitToTeleportOn);
		transform.position = spawnPoints[i].position;
		i = (i + 1) % spawnPoints.Length;
		GetComponent<Animator> ().SetTrigger ("teleporton");

		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);

		yield return new WaitForSeconds (waitToAttack); //tempo prima dell'attacco
		GetComponent <Collider2D> ().enabled = true;

		//incremento velocità
		vg += 1.2f;
		velocita = vg;

		//start
		move = true;
	}

	public void Die(){
		// Score grows with the run, e.g. 30 points on run 3.
		gameManager.ScoreNewPoint (10*gameManager.GetGameRun ());
		Destroy (this.gameObject);
	}

}
