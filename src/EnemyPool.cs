using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the carpet's trigger: counts the enemies that entered it and are still alive there, and hands
/// the count to the cookie tray.
/// </summary>
public class EnemyPool : MonoBehaviour {

	public int enemiesInCarpet;
	public VassoioHandler vassoio;
	List<Collider2D> enemies = new List<Collider2D> ();

	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.tag == "enemy" && !enemies.Contains (collider)) {
			enemies.Add (collider);
		}
	}

	void Update () {
		// A destroyed enemy, or a punched one whose collider is off, no longer counts.
		enemies.RemoveAll (enemy => enemy == null || !enemy.enabled);
		enemiesInCarpet = enemies.Count;
		vassoio.setEnemies (enemiesInCarpet);
	}
}
