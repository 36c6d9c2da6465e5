/*
 * Moves an object back and forth along one axis between its starting position and a point offset
 * units away in the direction of Speed's sign, pausing at each end. The whole motion runs in Start
 * as a coroutine that computes the range once, waits startDelayTime, then steps once per frame;
 * ChangeDirection reverses Speed and can mirror the sprite, and StopRunning halts the motion.
 */
using UnityEngine;
using System.Collections;

public class HVMoving : MonoBehaviour
{
    
    
    
    public float startTime = 1f;
    public float startDelayTime = 0;
    public float Speed = -7;
    public float offset = 15f;
    
    public Direction direction;
    public bool allowFlip = true;
    public bool isRunning = true;
    

    public bool isEnemy;
    public bool isStartupDetstroy;
    public float startupDestroyTime;



    
    IEnumerator Start()
    {
        // Scheduled first so the object is removed after startupDestroyTime even while it is still
        // waiting or moving.
        if (isStartupDetstroy) {
            Destroy(gameObject, startupDestroyTime);
        }

        float sign = Mathf.Sign(Speed);

        // Non-enemy objects are moved onto the layer named movingplatform.
        if (!isEnemy) {
            gameObject.layer = LayerMask.NameToLayer("movingplatform");
        }



        // Example: starting at y 2 with Speed -7 and offset 15 gives a range of -13 to 2; the
        // range is fixed here and does not follow later moves.
        float minTargetPos = Mathf.Min(this.transform.position.y + (sign * offset), this.transform.position.y);
        float maxTargetPos = Mathf.Max(this.transform.position.y + (sign * offset), this.transform.position.y);
        

        
        if (direction == Direction.HORIZONTAL) {
            minTargetPos = Mathf.Min(this.transform.position.x + (sign * offset), this.transform.position.x);
            maxTargetPos = Mathf.Max(this.transform.position.x + (sign * offset), this.transform.position.x);
        }
        
        
        
        yield return new WaitForSeconds(startDelayTime);
        while (true)
        {
            
            if (isRunning)
            {
                
                
                
                
                if (direction == Direction.HORIZONTAL)
                {
                    
                    // Clamping before the step pulls back any overshoot from the previous frame,
                    // so the object is never more than one step beyond an end.
                    this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, minTargetPos, maxTargetPos), this.transform.position.y, this.transform.position.z);
                    
                    this.transform.Translate(Speed * Time.deltaTime, 0, 0);
                    
                    if (this.transform.position.x > maxTargetPos || this.transform.position.x < minTargetPos)
                    {
                        this.ChangeDirection();
                        // The pause begins after the reversal, so motion resumes in the new
                        // direction once startTime has passed.
                        yield return new WaitForSeconds(startTime);
                    }
                    
                }
                else if (direction == Direction.VERTICAL)
                {
                    
                    this.transform.position = new Vector3(this.transform.position.x, Mathf.Clamp(this.transform.position.y, minTargetPos, maxTargetPos), this.transform.position.z);
                    
                    this.transform.Translate(0, Speed * Time.deltaTime,  0);
                    
                    if (this.transform.position.y > maxTargetPos || this.transform.position.y < minTargetPos)
                    {
                        this.ChangeDirection();
                        yield return new WaitForSeconds(startTime);
                    }
                    
                }
                
            }
            
            
            yield return new WaitForSeconds(0f);
            
        }
        
    }
    
    void ChangeDirection()
    {
        
        if (this.allowFlip)
        {
            Vector3 localScale = this.transform.localScale;
            if (direction == Direction.HORIZONTAL)
            {
                localScale.x *= -1f;
            }
            else if (direction == Direction.VERTICAL)
            {
                localScale.y *= -1f;
            }
            
            this.transform.localScale = localScale;
        }
        
        // Speed is reversed whether or not the sprite is flipped.
        Speed *= -1f;
    }
    
    public void StopRunning(){
        this.isRunning = false;
        // Disabling the component does not stop a running coroutine, so clearing isRunning is what
        // stops the motion.
        this.enabled = false;
    }
    
    public enum Direction
    {
        HORIZONTAL,
        VERTICAL
    }
    
    
}
