/*
 * Halts an enemy once, 1.5 to 2 seconds after Start, and then makes it move again four times
 * faster when nowGo runs. Like the other movement scripts, it parents the enemy to the tappeto on
 * first contact and triggers hit on touching a PlayerDeath object.
 */
using System;
using UnityEngine;

public class StopAndGoScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        this.script = this.GetComponent<EnemyMovement>();
        this.lastTime = Time.time;
        this.stopDelay = UnityEngine.Random.Range(1.5f, 2f);
    }

    void nowGo()
    {       
		AkSoundEngine.PostEvent (this.script.nome, gameObject);
        this.script.move = true;
        this.script.enemyAnimator.SetTrigger("go");
        // For example, a speed of 2 becomes 8.
        this.script.velocita *= 4f;
    }

    void FixedUpdate()
    {
        // Clearing stopAndGo makes the stop happen only once; lastTime is set only in Start.
        if (this.stopAndGo && this.script.move && Time.time - this.lastTime > this.stopDelay)
        {
            this.stopAndGo = false;
            this.script.move = false;
            this.script.enemyAnimator.SetTrigger("stop");
        }

    }
    void OnTriggerEnter2D(Collider2D collider)
    {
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
    private float lastTime;
    private float stopDelay;
    private bool stopAndGo = true;
    private bool entered;
}
