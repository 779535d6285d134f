using UnityEngine;
using System.Collections;

public class DiscoBoss : MonoBehaviour 
{
	public float velocita = 2.0f;                     	//velocità del movimento
	public float incrementoVelocità = 0.5f;           	//quando il boss viene spawnato nuovamente, la velocità incrementa per rendere la difficoltà maggiore
	public int life = 3;                              	//vite boss
	public bool invertedRoot;			    //un boss su tappeto normale ha una gerarchia, ma il boss sul tappeto ha bisgno di una gerarchia all'inverso quindi va dichiarato	
	public float waitTime = 1f;						  	//quando il boss viene tirato giù, quanto tempo aspetta prima di azionare hittable
	public GameObject introAnimation;					//animazione di introduzione
	public GameObject discoBallPrefab;				  	//palla da discoteca che scende nell'introduzione

	private GameObject pivotFittizioInternal;			//se disco boss non è sul tappeto ma nel suo perimetro interno va creto un pivotFittizioInterno
	private GameObject tappeto;							//tappeto principale che muoverà il personaggio
	private bool move;                                  //bool che specifica il movimento
	private Transform[] spawnPoints;					//vari punti di spawn
	private Animator enemyAnimator;						//animator del nemico
	private int i;										//indice punto spaw	
	private GameObject discoBall;						//discoBall viene spawnata solo inizialmente
	private Rigidbody2D myRigidbody;					//rigidbody del boss
	/// <summary>
	/// Guards deathSound so the death sound plays only once, even if the animation fires it more
	/// than once.
	/// </summary>
	private bool morto;                                 //viene azionato il sonoro della morte del boss, fix mal funzione unity
	private GameManager gameManager;

	// Use this for initialization
	void Start () {
		//init gameManager
		gameManager = GameObject.FindObjectOfType<GameManager> ().GetInstance ();

		//inizializzazione posizioni di spawn
		spawnPoints = new Transform[2]; 
		spawnPoints[0] = GameObject.Find("bossSpawn1").gameObject.transform; 
		spawnPoints[1] = GameObject.Find("bossSpawn2").gameObject.transform; 
		i = Random.Range(0, spawnPoints.Length);

		//Se nel tappeto non stampiamo il boss nel tappeto ma fuori, occorre il pivotFittizio ovvero un gameObject creato per assegnargli un parent per mostrare il boss sul tappeto
		if (invertedRoot) 
		{
			pivotFittizioInternal = GameObject.Find ("PivotCircleInternal");
		}
		tappeto = GameObject.Find("tappeto");

		//get necessary
		enemyAnimator = GetComponent <Animator> (); 
		myRigidbody = GetComponent <Rigidbody2D> (); 

		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);

		//inizializzazione disegno
		//se esiste un'animazione di intro boss allora perform un iteratore che instanzia questa animazione per pochi secondi, succeessivemente si instanzia la palla da discoteca
		//altrimenti si procede con l'inizializzazione dei movimenti
		if (introAnimation != null) 
		{
			StartCoroutine(intro ());
		} 
		else 
		{
			go ();
		}
	}

	IEnumerator intro () 
	{
		Instantiate(introAnimation, Vector3.zero, Quaternion.identity);
		yield return new WaitForSeconds(2.0f);
		// Spawned only once, after the intro; die() sends it a die trigger.
		discoBall = Instantiate (discoBallPrefab) as GameObject;
		go ();
	}

	void go() 
	{
		move = true;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "tappeto" && !invertedRoot) //Se non inverto prendiamo il tappeto e relativi piedini
		{ 
			gameObject.transform.SetParent (tappeto.transform);
		} 
		else if (collider.tag == "tappeto" && invertedRoot) //Se inverto prendiamo il pivot inverso
		{ 
			gameObject.transform.SetParent (pivotFittizioInternal.transform);
		}
	}

	/// <summary>
	/// Sent by PunchOut when the boss is punched. At zero life it plays the death animation;
	/// otherwise it stops, becomes kinematic and plays the hit reaction.
	/// </summary>
	void hitted()
	{
		life--;
		if (life <= 0) {
			enemyAnimator.SetTrigger ("die");
		} 
		else 
		{
			move = false;
			myRigidbody.velocity = Vector3.zero;
			myRigidbody.isKinematic = true;
			enemyAnimator.SetTrigger ("hitted");
		}
	}

	/// <summary>
	/// Gives 5 times the run number, e.g. 15 points on run 3. It needs an object named "lights"
	/// with an Animator in the scene.
	/// </summary>
	void die()
	{
		gameManager.ScoreNewPoint (5*gameManager.GetGameRun ());
		GameObject.Find ("lights").GetComponent<Animator> ().SetTrigger ("die");
		// The ball comes only with the intro animation.
		if (discoBall != null) {
			discoBall.GetComponent<Animator> ().SetTrigger ("die");
		}
		Destroy (this.gameObject);
	}

	/// <summary>
	/// The bridge exists because animation events cannot start coroutines directly.
	/// </summary>
	void teleport () 
	{
		StartCoroutine(teleport2());
	}

	/// <summary>
	/// Unlike BossMovement there is no wait before the jump; the animation that calls teleport
	/// handles the timing.
	/// </summary>
	IEnumerator teleport2 () 
	{	
		transform.position = spawnPoints[i].position;
		i = (i + 1) % spawnPoints.Length;
		Vector3 lookPos = Vector3.zero;
		Vector3 vec = transform.position - lookPos;
		transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);

		yield return new WaitForSeconds (waitTime); //tempo prima dell'attacco
		GetComponent <Collider2D> ().enabled = true;

		//incremento velocità
		velocita += incrementoVelocità;

		//start
		go ();
	}

	// Update is called once per frame
	void Update () 
	{		
		if (move) 
		{
			float step = velocita * Time.deltaTime;
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, Vector3.zero, step);
		}				
		if (invertedRoot) 
		{
			pivotFittizioInternal.transform.rotation = Quaternion.Inverse(tappeto.transform.rotation);
		}

		// Past radius 6.5 with the collider off, the boss dies if life is 0. Otherwise it stops
		// and faces the centre, and an animation event is expected to call teleport.
		if (!GetComponent<Collider2D> ().enabled && Mathf.Abs(Vector3.Distance (transform.position, Vector3.zero)) > 6.5f && life == 0 && move ) //quando è necessario far dissolvenza un attimo prima
		{ 
			myRigidbody.velocity = Vector2.zero;
			move = false;
			enemyAnimator.SetTrigger ("die");
		}else
		if (Mathf.Abs(Vector3.Distance (transform.position, Vector3.zero)) > 6.5f && !GetComponent<Collider2D>().enabled && move ) //quando è necessario far dissolvenza un attimo prima
		{ 
			move = false; //bisogna stoppare il movimento orientare il nemico a centro tappeto e poi teletrasportarlo
			myRigidbody.velocity = Vector2.zero;
			myRigidbody.isKinematic = true;

			Vector3 lookPos = Vector3.zero;
			Vector3 vec = transform.position - lookPos;
			transform.rotation = Quaternion.LookRotation(Vector3.forward,vec);
		}
	
	}

	void deathSound() {
		if (!morto) {
			morto = true;
			AkSoundEngine.PostEvent ("DiscoStuDeath", gameObject);
		}
	}

	void missSound() {
		AkSoundEngine.PostEvent ("DiscoStuMiss", gameObject);
	}
}
