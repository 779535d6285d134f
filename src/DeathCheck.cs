/*
 * Marks this enemy dead and reports its defeat, with the current player skin element's id, to the
 * GameManager events, as a boss or a regular enemy depending on isBoss.
 */
using UnityEngine;

public class DeathCheck : MonoBehaviour {

	public bool dead;
	public string enemyName;
	public bool isBoss;

	private GameManager gameManager;

	// Use this for initialization
	void Start () {
		// isDead reads gameManager, so it fails if called before Start has run.
		gameManager = GameObject.FindObjectOfType<GameManager>().GetInstance();
	}

	public void isDead(){
		this.dead = true;
		if (!this.isBoss) {
			this.gameManager.events.EnemyDefeated(this.enemyName,this.gameManager.GetCurrentPlayerSkinElement().id);
		} else {
			this.gameManager.events.BossDefeated(this.enemyName,this.gameManager.GetCurrentPlayerSkinElement().id);
		}
	}
}
