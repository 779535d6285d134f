/*
 * Asset describing one enemy spawn pattern: enemy prefabs, their order and rate vectors, spawn
 * points and stage placement.
 */
using UnityEngine;
using System;


[Serializable]
public class PatternElement : ScriptableObject
{
    public GameObject[] EnemyTypes;
    public Vector2[] EnemyTypesOrder;
    public Vector2[] rateIncrease;
    public int[] spawnPointOrder;
    public bool randomPoint;
    public int levelOrder;
    public int stage;
    public int hardnessLevel;
    public bool nextStage;
}
