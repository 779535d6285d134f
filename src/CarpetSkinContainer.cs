/*
 * Puts the sprite of the GameManager's current carpet skin onto the assigned carpet renderer when
 * the scene starts.
 */
using UnityEngine;

public class CarpetSkinContainer : MonoBehaviour {

	public SpriteRenderer tappeto;

	// Use this for initialization
	private GameManager gameManager;

	void Start () {
		gameManager = GameObject.FindObjectOfType<GameManager> ().GetInstance ();
		CarpetSkinElement carpetSkin = gameManager.GetCurrentCarpetSkinElement ();
		tappeto.sprite = carpetSkin.character;
	}
}
