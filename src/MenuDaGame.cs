/*
 * Sends destroy to the MainThemeMusic object, then loads the Menu scene synchronously.
 */
using UnityEngine;

public class MenuDaGame : MonoBehaviour {
	
	public void Menu(){
		GameObject.Find ("MainThemeMusic").SendMessage ("destroy");
		Application.LoadLevel("Menu");
	}
}
