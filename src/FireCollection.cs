/*
 * Spins the object around its z axis at speed degrees per second; 100 gives one turn every 3.6
 * seconds.
 */
using UnityEngine;

public class FireCollection : MonoBehaviour {


    public float speed = 100f;

    void Update()
    {
        transform.Rotate(0, 0, Time.deltaTime * speed);
    }
}
