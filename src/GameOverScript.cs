/*
 * Reloads the Game scene synchronously when Restart is called.
 */
using UnityEngine;

public class GameOverScript : MonoBehaviour
{
	public void Restart()
	{
		Application.LoadLevel("Game");
	}
}
