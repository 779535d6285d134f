using UnityEngine;

public class pasqualoMovement : MonoBehaviour {

	public float velocita = 2.0f;
	private bool move;
	public int life = 3;
	private Transform[] spawnPoints;
	private int i;
	public bool invertedRoot;
	private GameObject pivotFittizioInternal;
	private GameObject tappeto;
	private Animator enemyAnimator;

	void Start () {
		if (invertedRoot) {
			pivotFittizioInternal = GameObject.Find ("PivotCircleInternal");
		}
		tappeto = GameObject.Find("tappeto");
		 
		enemyAnimator = GetComponent <Animator> (); 

		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);
		// The appearance sound plays at spawn; movement waits for go, sent by PasqualoManager.
		AkSoundEngine.PostEvent ("SharkAppears", gameObject);
	}

	public void go() {
		move = true;
	}

	public void MordiSound() {
		AkSoundEngine.PostEvent ("SharkBite", gameObject);
	}

	public void ScompariSound() {
		AkSoundEngine.PostEvent ("SharkDisappears", gameObject);
	}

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

	void hitted(){
		life--;
		GetComponent<Animator> ().SetTrigger ("hitted");
	}

	// Update is called once per frame
	void Update () {
		if (move) {
			float step = velocita * Time.deltaTime;
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, Vector3.zero, step);
		}				
		if (invertedRoot) {
			pivotFittizioInternal.transform.rotation = Quaternion.Inverse(tappeto.transform.rotation);
		}

		// Only the death path exists here. Past radius 6.5 with the collider off and no life left,
		// it stops and plays the death animation.
		if (!GetComponent<Collider2D> ().enabled && Mathf.Abs(Vector3.Distance (transform.position, Vector3.zero)) > 6.5f && life == 0 && move) { //quando è necessario far dissolvenza un attimo prima
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			move = false;
			GetComponent <Animator> ().SetTrigger ("die");
		} 
	}

	void die() {
		Destroy (this.gameObject);
	}
	/// <summary>
	/// Needs an object named "Boss(Clone)" that handles spawnAll and oneDead, or SendMessage will
	/// log an error.
	/// </summary>
	public void Die(){
		GameObject.Find ("Boss(Clone)").SendMessage ("spawnAll");
		GameObject.Find ("Boss(Clone)").SendMessage ("oneDead");
		Destroy (this.gameObject);
	}
}
