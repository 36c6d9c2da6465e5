/*
 * Walks an object sideways and reverses it when either probe point overlaps a collider on the
 * chosen layer; spinning is switched separately through SetRotation and continues even while
 * walking is stopped, and rising to a height of 8 removes the object.
 */
using UnityEngine;

public class E1 : MonoBehaviour
{

    public float xspeed = 1.8f;
    public float rotateSpeed = 1.8f;
    public Transform rightPoint;
    public Transform leftPoint;

    public bool IsRotating;
    public bool isRunning = true;

    public LayerMask layer;

    void FixedUpdate()
    {
        //Stop a defrinat at high altitude limit
        if (this.transform.position.y >= 8)
        {
            Destroy(gameObject);
        }

        //Just spining
        if (IsRotating)
        {
            // Spin speed does not depend on xspeed, so reversing direction does not reverse the
            // spin.
            transform.Rotate(0, 0, rotateSpeed * 3.2f);
        }

        if (!isRunning)
        {
            return;
        }



        Collider2D rightHit = Physics2D.OverlapPoint(rightPoint.position, layer);
        Collider2D leftHit = Physics2D.OverlapPoint(leftPoint.position, layer);

        if (rightHit || leftHit)
        {
            Flip();
        }
        //Transform
        transform.Translate(xspeed * Time.deltaTime, 0, 0);
    }

    public void SetRotation(bool isRot)
    {
        this.IsRotating = isRot;
    }

    void Flip()
    {
        xspeed *= -1;
    }
}
