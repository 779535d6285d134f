/*
 * Handles a punch trigger. When an enemy or boss enters, it disables that collider so it is hit
 * once, spawns a random blood effect, plays a punch animation and flags the player's hit sound.
 * After playerAnimationDuration it detaches the target, makes it dynamic, pushes it away and
 * scores or animates its death. Fast targets skip the wait and the animation runs at double speed;
 * each splash restores speed 1 and a 0.3 s duration 0.15 s later.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PunchOut : MonoBehaviour {

	public Player player;
	public Animator playerAnimator;
	public float playerAnimationDuration;
	public string Animation1;
	public string Animation2;
	float force = 5.0f;
	public GameObject[] bloodsGO;
	GameManager gameManager;
	public bool frontPunch;
	// Use this for initialization
	void Start () {
		gameManager=FindObjectOfType<GameManager>().GetInstance();

		// Replaces any inspector-assigned array with every GameObject loaded from
		// Resources/bloods.
		bloodsGO = Resources.LoadAll("bloods",typeof(GameObject)).Cast<GameObject>().ToArray();

	}

	void OnTriggerEnter2D(Collider2D collider){

		if(!(collider.tag == "enemy" || collider.tag == "boss")){
			return;
		}

		collider.enabled = false;

		if (collider.gameObject.name == "Disco(Clone)") {
			if (collider.gameObject.GetComponent<DiscoBoss> ().life == 1) {
				// Disco bleeds only when the hit lands on its last life; the two named vials spawn
				// no blood.
				GameObject blood = Instantiate (bloodsGO[Random.Range(0,bloodsGO.Length)],collider.gameObject.transform.position, Quaternion.identity) as GameObject;
				blood.transform.rotation = collider.gameObject.transform.rotation;
			}
		} else if (collider.gameObject.name == "fialettaBlu(Clone)" || collider.gameObject.name=="fialettaRossa(Clone)") {
			
		} else {
			GameObject blood = Instantiate (bloodsGO[Random.Range(0,bloodsGO.Length)],collider.gameObject.transform.position, Quaternion.identity) as GameObject;
			blood.transform.rotation = collider.gameObject.transform.rotation;
		}

		if(playerAnimator!=null){
			if(Animation2.Length>0){
				// Random.Range(0,10) returns 0 to 9, so values 0 to 4 pick Animation1, an even
				// split.
				if(Random.Range(0,10)<5){
					playerAnimator.SetTrigger(Animation1);
				}else{
					playerAnimator.SetTrigger(Animation2);
				}
			}else if(Animation1.Length>0){
				playerAnimator.SetTrigger(Animation1);
			}


			if (collider.gameObject.GetComponent<EnemyMovement> () != null) {
				// Enemies at speed 5 or more, and bosses above 5, are hit with no wait and
				// stopped.
				if (collider.gameObject.GetComponent<EnemyMovement> ().velocita >= 5) {
					playerAnimator.speed = 2;
					playerAnimationDuration = 0;
					collider.gameObject.GetComponent<EnemyMovement> ().velocita = 0;
				}
			} else if (collider.gameObject.GetComponent<BossMovement> () != null) {

				if (collider.gameObject.GetComponent<BossMovement> ().velocita > 5) {
					playerAnimator.speed=2;
					playerAnimationDuration=0;
					collider.gameObject.GetComponent<BossMovement>().velocita=0;
				}
			}

			if (frontPunch)
				player.suonoMazza=true;
			else
				player.suonoSide = true;
			
			
		}

		if (collider.tag == "enemy") {
			StartCoroutine (Splash(collider));	
		} else {
			StartCoroutine (SplashBoss (collider));	
		}


	}
	IEnumerator Splash(Collider2D collider){


		yield return new WaitForSeconds(playerAnimationDuration);

		collider.gameObject.transform.parent=null;
		collider.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
		SpingiVia (collider);

		// Scores one point unless the lower-cased name contains "fialetta" or "fireball"; a
		// DoubleAttackScript with doubleAttack set gets "second" instead of "die".
		if (!collider.name.ToLower ().Contains ("fialetta") && !collider.name.ToLower().Contains("fireball")) {
			gameManager.ScoreNewPoint (1);
		}
		if (collider.GetComponent<DoubleAttackScript> () != null && collider.GetComponent<DoubleAttackScript> ().doubleAttack) {
			collider.gameObject.GetComponent<Animator>().SetTrigger("second");
		} else {
			collider.gameObject.GetComponent<Animator>().SetTrigger("die");
		}

		yield return new WaitForSeconds(0.15f);
		if (playerAnimator != null)
			playerAnimator.speed = 1;
		playerAnimationDuration=0.3f;

	}

	IEnumerator SplashBoss (Collider2D collider){
		// A Disco with more than one life left is pushed at once.
		if (collider.gameObject.name == "Disco(Clone)" && collider.gameObject.GetComponent<DiscoBoss>().life>1) {
			playerAnimationDuration = 0;
		}

		yield return new WaitForSeconds(playerAnimationDuration);

		collider.gameObject.transform.parent=null;
		collider.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
		SpingiVia (collider);

		collider.gameObject.SendMessage ("hitted");

		yield return new WaitForSeconds(0.15f);
		if (playerAnimator != null)
			playerAnimator.speed = 1;
		playerAnimationDuration=0.3f;
	}

	void SpingiVia(Collider2D collider){
		//Direzione del nemico
		collider.GetComponent<Rigidbody2D>().velocity=Vector3.zero;
		Vector2 dir;
		// Direction runs from the world origin to the target: (3,4) normalizes to (0.6,0.8) and
		// gets force (3,4); a target exactly at the origin is pushed straight down.
		if (collider.transform.position.x == 0 && collider.transform.position.y == 0) {
			dir = new Vector2 (0, -3);
		} else {
			dir = collider.transform.position;
		}

		dir.Normalize ();
		collider.gameObject.GetComponent<Rigidbody2D> ().AddForce (dir * force);
	}

}
