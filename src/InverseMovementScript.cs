/*
 * On first touching a "tappeto"-tagged collider, parents the enemy to the PivotCircleInternal
 * object, whose rotation is set every frame to the inverse of the tappeto's. Touching a
 * PlayerDeath object triggers the hit animation.
 */
using UnityEngine;

public class InverseMovementScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        this.script = this.GetComponent<EnemyMovement>();
        this.pivotFittizioInternal = GameObject.Find("PivotCircleInternal");
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!this.entered && collider.tag == "tappeto")
        {
            this.script.myTransform.SetParent(this.pivotFittizioInternal.transform);
            this.entered = true;
        }
        if (collider.GetComponent<PlayerDeath>())
        {
            this.script.enemyAnimator.SetTrigger("hit");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This turns the pivot by the same angle as the tappeto, but in the opposite direction.
        this.pivotFittizioInternal.transform.rotation = Quaternion.Inverse(this.script.tappeto.transform.rotation);
    }

    private EnemyMovement script;
    private GameObject pivotFittizioInternal;
    private bool entered;
}
