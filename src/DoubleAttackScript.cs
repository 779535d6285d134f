using UnityEngine;

/// <summary>
/// An enemy that attacks twice: the first punch plays "second" instead of "die".
/// </summary>
public class DoubleAttackScript : MonoBehaviour {

	public bool doubleAttack = true;

	/// <summary>
	/// Animation event at the end of the "second" clip: the enemy comes back toward the centre, and
	/// the next punch kills it.
	/// </summary>
	void secondAttack () {
		doubleAttack = false;
		Rigidbody2D body = GetComponent<Rigidbody2D> ();
		body.isKinematic = true;
		body.velocity = Vector2.zero;
		GetComponent<Collider2D> ().enabled = true;
		EnemyMovement movement = GetComponent<EnemyMovement> ();
		movement.destination = Vector3.zero;
		movement.move = true;
	}
}
