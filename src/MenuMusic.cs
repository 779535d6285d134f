/*
 * Posts the MainMenu sound event on this object once at start.
 */
using UnityEngine;

public class MenuMusic : MonoBehaviour {

    void Start () {
        AkSoundEngine.PostEvent("MainMenu", gameObject);
    }
}
