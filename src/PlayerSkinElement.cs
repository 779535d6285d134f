/*
 * Asset describing one player skin: unlock state, score fields, video-unlock count, preview
 * sprites and the character prefab.
 */
using UnityEngine;
using System;


[Serializable]
public class PlayerSkinElement : ScriptableObject
{
    public string id;
    public int totalScore;
    public int bestScore;
    public bool unlockWithVideo;
    public int videoToUnlock;
    public bool locked;
    public bool justUnlocked;
    public string name;
    public Sprite preview;
    public Sprite capoccia;
    public Sprite previewLocked;
    public GameObject character;

}
