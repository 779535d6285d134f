/*
 * Every half second, starting half a second after Start, sets the enemy's destination to the next
 * of three points on the vertical axis. On first contact with a tappeto collider it parents the
 * enemy to the tappeto, and touching a PlayerDeath object triggers hit.
 */
using UnityEngine;

public class StrangeMovementScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        this.script = this.GetComponent<EnemyMovement>();
        this.InvokeRepeating("cambiaDestination",0.5f,0.5f);
    }
    void cambiaDestination() {
        if (this.destinationIndex == 0) {
            this.script.destination = new Vector3(0f,-6f,0f);
        }
        if (this.destinationIndex == 1) {
            this.script.destination = new Vector3(0f,0f,0f);
        }
        if (this.destinationIndex == 2) {
            this.script.destination = new Vector3(0f,6f,0f);
        }
        // The index cycles 0, 1, 2, 0, so destinations run y = -6, 0, 6 and repeat.
        this.destinationIndex = (this.destinationIndex+1)%3;
        
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (!this.entered && collider.tag == "tappeto")
        {
            this.script.myTransform.SetParent(this.script.tappeto.transform);
            this.entered = true;
        }
        if (collider.GetComponent<PlayerDeath>())
        {
            this.script.enemyAnimator.SetTrigger("hit");
        }
    }

    private EnemyMovement script;
    private int destinationIndex;
    private bool entered;
}
