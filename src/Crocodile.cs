/*
 * Patrols an object left and right, reversing when either probe point touches a collider on the
 * chosen layer, and keeps one of two walk clips showing to match the direction. Start and Flip
 * both derive the facing flag from the sign of xspeed and then call PlayWalkAnimation, which hides
 * and rewinds the other clip. Clearing isRunning turns the walk into a spin in place, and rising
 * to a height of 8 removes the object.
 */
using UnityEngine;

public class Crocodile : MonoBehaviour
{
    public GameObject rMovieClipObj;
    public GameObject lMovieClipObj;
    public float xspeed = 1.8f;
    public Transform rightPoint;
    public Transform leftPoint;

    public bool isRunning = true;
    /// <summary>
    /// Mirrors the sign of xspeed; Mathf.Sign returns 1 for zero, so a zero speed counts as facing
    /// right.
    /// </summary>
    bool isFlipedRight;
    public LayerMask layer;


    // Use this for initialization
    void Start()
    {
        StopWalkingAnimation();
        if (Mathf.Sign(xspeed) == 1)
        {
            isFlipedRight = true;
        }
        else
        {
            isFlipedRight = false;
        }
        PlayWalkAnimation();
    }

    void FixedUpdate()
    {
        //Stop a defrinat at high altitude limit
        if (this.transform.position.y >= 8)
        {
            Destroy(gameObject);
        }

        //Just spining
        if (!isRunning)
        {
            // Spin rate follows xspeed, so the spin direction matches the last walking direction:
            // an xspeed of 1.8 gives 5.76 degrees per physics step.
            this.transform.Rotate(0, 0, xspeed * 3.2f);
            return;
        }

        Collider2D rightHit = Physics2D.OverlapPoint(rightPoint.position, layer);
        Collider2D leftHit = Physics2D.OverlapPoint(leftPoint.position, layer);

        // Time.deltaTime returns the fixed step inside FixedUpdate, so with a 0.02 s step and
        // xspeed 1.8 the move below is 0.036 units per step.
        if (rightHit || leftHit)
        {
            Flip();
        }
        //Transform
        transform.Translate(xspeed * Time.deltaTime, 0, 0);
    }

    void Flip()
    {

        xspeed *= -1;


        if (Mathf.Sign(xspeed) == 1)
        {
            isFlipedRight = true;
        }
        else
        {
            isFlipedRight = false;
        }
        PlayWalkAnimation();


    }




    void StopWalkingAnimation()
    {
        StopWalkAnimationLeft();
        StopWalkAnimationRight();
    }



    void PlayWalkAnimation()
    {
        if (isFlipedRight)
        {

            StopWalkAnimationLeft();
            rMovieClipObj.SetActive(true);
            // Restarting only when the clip is not already playing keeps repeated calls from
            // rewinding it to frame 1.
            if (!rMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying)
            {
                rMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
            }
        }
        else
        {
            StopWalkAnimationRight();
            lMovieClipObj.SetActive(true);
            if (!lMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying)
            {
                lMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
            }
        }
    }

    void StopWalkAnimationRight()
    {
        if (rMovieClipObj.activeSelf)
        {
            rMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
            rMovieClipObj.SetActive(false);
        }
    }

    void StopWalkAnimationLeft()
    {
        if (lMovieClipObj.activeSelf)
        {
            lMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
            lMovieClipObj.SetActive(false);
        }
    }
}
