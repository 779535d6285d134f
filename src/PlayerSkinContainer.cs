/*
 * Instantiates the current skin's character as a child at this container's position and rotation.
 * It runs once in Start before StartNewMatch and again on each ContinueGame before ContinueMatch.
 * AddCurrentPlayer must run first because it assigns gameManager.
 */
using UnityEngine;

public class PlayerSkinContainer : MonoBehaviour {

	GameManager gameManager;

	void Start () {
		AddCurrentPlayer();
		gameManager.StartNewMatch();
	}

	void AddCurrentPlayer(){
		gameManager=FindObjectOfType<GameManager>().GetInstance();
		PlayerSkinElement p=gameManager.GetCurrentPlayerSkinElement();

		GameObject player = (GameObject)Instantiate(p.character, transform.position, transform.rotation);
		player.transform.parent=gameObject.transform;
		player.SetActive(true);

		if (gameManager.godMode) {
			CircleCollider2D cc=GameObject.Find ("PunchFront").AddComponent<CircleCollider2D> ();
			cc.isTrigger=true;
			cc.radius = 1f;
			cc.offset = new Vector2(0f,.92f);
		}
	}

	public void ContinueGame(){
		AddCurrentPlayer();
		gameManager.ContinueMatch();
	}
}
