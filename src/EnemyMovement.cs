/*
 * Moves an enemy each frame toward destination at velocita, which Start scales from the
 * GameManager's run count and player history; Start also turns the enemy to face away from the
 * origin and posts the sound event named by nome. go restarts movement at speed 10 while the body
 * is kinematic. kicked makes it a physics body pushed away from the origin, scores a point and
 * plays its die animation. The movement scripts steer it by writing its public fields.
 */
using System;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameManager gameManager = GameObject.FindObjectOfType<GameManager>().GetInstance();
		// When GetGameRun is 2 or more, speed rises 10% (2 becomes 2.2); otherwise, a best score
		// under 35 after more than 10 matches slows it 15% (2 becomes 1.7).
		if (gameManager.GetGameRun() >= 2) {
			this.velocita *= 1.1f;
		} else if(gameManager.GetBestScore()<35 && gameManager.events.GetTotalMatch()>10){
			this.velocita *= 0.85f;
		}
        this.destination = Vector3.zero;
        this.tappeto = GameObject.Find("tappeto");
        this.enemyAnimator = GetComponent<Animator>();
        this.myTransform = this.transform;
        this.myRigidbody = GetComponent<Rigidbody2D>();
        this.myCollider = this.GetComponent<Collider2D>();
        
        Vector3 origin = Vector3.zero;
        Vector3 direction = this.transform.position - (origin);
        // The Z axis stays forward and the sprite's up axis points along origin-to-enemy, that is,
        // away from the centre.
        this.myTransform.rotation = Quaternion.LookRotation(Vector3.forward, direction);
		AkSoundEngine.PostEvent (this.nome, gameObject);
    }

    private void hit()
    {
        Debug.Log("hit");
        move = false;
    }

	void stopSound(){
		if (this.continuosSound) {
			AkSoundEngine.PostEvent (this.nome + "Killed", gameObject);
		}
	}

    void Update()
    {
        // After kicked disables the collider, the thrown enemy is halted beyond 6.5 units from the
        // origin unless nonFermartiQuandoMuori is set.
        if (!this.nonFermartiQuandoMuori && !this.myCollider.enabled && Mathf.Abs(Vector3.Distance(transform.position, Vector3.zero)) > 6.5f)
        {
            this.myRigidbody.velocity = Vector2.zero;
            this.move = false;
        }
        if (move)
        {
            float step = velocita * Time.deltaTime;
            this.myTransform.position = Vector3.MoveTowards(this.myTransform.position, this.destination, step);

        }
    }

    public void go()
    {
        if (this.myRigidbody.isKinematic)
        {
            this.enemyAnimator.SetTrigger("go");
            this.velocita = 10f;
            this.move = true;
        }
    }

    private void kicked()
    {
        this.myCollider.enabled = false;
        this.myRigidbody.isKinematic = false;
        GameObject.Find("GameManager").GetComponent<GameManager>().ScoreNewPoint(1);
        this.myTransform.transform.parent = null;
        Vector2 forza = this.myTransform.position;
        forza.Normalize();
        this.myRigidbody.AddForce(forza * 10f);
        this.GetComponent<Animator>().SetTrigger("die");
    }

    public void Die()
    {
        Destroy(this.gameObject);
    }

    public bool entered;
    public bool continuosSound;
    public string nome;
    public bool nonFermartiQuandoMuori;
    public Vector3 destination;
    public GameObject tappeto;
    public Animator enemyAnimator;
    public Transform myTransform;
    public Rigidbody2D myRigidbody;
    public Collider2D myCollider;
    public float velocita = 2f;
    public bool move = true;
}
