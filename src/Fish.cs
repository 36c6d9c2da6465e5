/*
 * Spins an object on request and removes it after detroyTimeLimit seconds or as soon as it falls
 * below destoryYLimit, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class Fish : MonoBehaviour {
    
    public bool IsRotating;
    public bool isRunning = true;
    public float rotateSpeed = 1.8f;
    public float detroyTimeLimit = 4.5f;
    public float destoryYLimit = -6f;

    void Start () {
        StartCoroutine("Runner");
    }

    IEnumerator Runner () {
        yield return new WaitForSeconds(detroyTimeLimit);
        // Clearing isRunning before Destroy makes Update return early for the rest of this frame,
        // since Destroy takes effect at the end of the frame.
        isRunning = false;
        StopCoroutine("Runner");
        Destroy(this.gameObject);
    }
    
    void Update () {

        if(!isRunning){
            return;
        }

        //Just spining
        if (IsRotating)
        {
            transform.Rotate(0, 0, rotateSpeed * 3.2f);
        }

        if (this.transform.position.y < destoryYLimit)
        {
            StopCoroutine("Runner");
            Destroy(this.gameObject);
        }
    }

    public void SetRotation(bool isRot)
    {
        this.IsRotating = isRot;
    }

    
    
}
