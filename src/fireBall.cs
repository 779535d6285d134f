using UnityEngine;
using System.Collections;

public class fireBall : MonoBehaviour {

	// Use this for initialization
	private Collider2D coll;

	void Start () {
		coll = GetComponent<Collider2D> ();
	}

	/// <summary>
	/// An animation event. It turns on the hit trigger and detaches the ball so it no
	/// longer follows the boss.
	/// </summary>
	void active(){
		coll.isTrigger = true;
		coll.enabled = true;
		transform.parent = null;
		StartCoroutine (noParent());
	}

	/// <summary>
	/// Detaches again after 0.2 seconds, in case a parent was set again after active.
	/// </summary>
	IEnumerator noParent(){
		yield return new WaitForSeconds (0.2f);
		transform.parent = null;
	}

}
