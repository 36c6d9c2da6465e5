/*
 * Plays the attached AudioSource each time the renderer becomes visible to a camera.
 */
using UnityEngine;

public class DragonFire : MonoBehaviour {

    void OnBecameVisible()
    {
        AudioSource audio = GetComponent<AudioSource>();
        audio.Play();
    }
}
