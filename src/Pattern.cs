using UnityEngine;

/// <summary>
/// Spawn pattern data only; no logic here.
/// </summary>
public class Pattern : MonoBehaviour {

	//Id dei nemici
	public GameObject[] EnemyTypes;
	//array in cui inserire tipo di nemico e rate della comparsa singolo
	public Vector2[] EnemyTypesOrder;
	//array in cui inserire tipo di nemico e rate della comparsa multipla
	public Vector2[] rateIncrease;
	//array in cui inserire l'ordine di apparizione
	public int[] spawnPointOrder;
	//tipo di schema random o manuale 
	public bool randomPoint;
}
