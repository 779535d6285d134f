/*
 * Destroys every object tagged "enemy" that stays inside this object's trigger, but only once one
 * second has passed since Start.
 */
using System.Collections;
using UnityEngine;

public class DestroyEnemy : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(waitToDestroy());
    }

    IEnumerator waitToDestroy() {
		yield return new WaitForSeconds(1);
		this.canDestroy = true;
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag != "enemy") return;
		if (this.canDestroy) {
			Destroy (collider.gameObject);
		}
    }
    private bool canDestroy;
}
