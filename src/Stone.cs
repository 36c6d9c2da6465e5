/*
 * Treats a stone as dangerous while it moves and harmless once it settles, switching its tag and
 * layer every frame from its Rigidbody2D speed. It rides a moving platform by becoming its child
 * when it lands slowly on one, and returns under the Stones container otherwise. It destroys
 * itself after detroyTimeLimit seconds or when it falls below destoryYLimit.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This Stone Script
/// When unfrinedly stone and collide colide with player it will make him dead
/// when friendly stone collides with player it will make him power
/// </summary>

public class Stone : MonoBehaviour 
{
    //should stone rotate
    //Stone will not destroy itself if this field is false
    public bool isRunning = true;

    //how many degree will stone rotate each frame
    public float rotateSpeed = 1.8f;

    //When stone collides with the ground it will start to rotate
    public bool IsRotating = false;

    //the stone will destroy itself after this time
    public float detroyTimeLimit = 4.5f;

    //When the stone reachs this limit it will be distoryed
    public float destoryYLimit = -6;

    //where we find the ground
    public Transform groundPoint;

    //where we find the moving platform
    public LayerMask movingPlatformLayer;

    //this is the radius the circle to find the moving platform
    private float groundPointRadius = 0.62f;
    private bool enteredMovingPlatform = false;
    private Transform stoneParent;

    //this is used when stone collides with movingplatform to set it parent to the stone
    private Transform platformParent;

    #region Initialize
    void Awake()
    {
        // Needs an object named Stones in the scene; it is the parent used whenever the stone is
        // off a platform.
        stoneParent = GameObject.Find("Stones").transform;
    }
    void Start()
    {
		StartCoroutine("Runner");
    }
	IEnumerator Runner ()
    {
		yield return new WaitForSeconds(detroyTimeLimit);
        isRunning = false;
		StopCoroutine("Runner");
		Destroy(gameObject);
    }
    #endregion

    #region Update
    void Update()
	{		
		if (IsRotating)
		{
			// Rotation runs even after isRunning is cleared; at the default speed it turns 1.8 ×
			// 3.2 = 5.76 degrees per frame.
			transform.Rotate(0f, 0f, rotateSpeed * 3.2f);
		}		
		
		if (!isRunning)
		{
			return;
		}
		
		// Both velocity components within ±1 mark the stone as resting, which makes it untagged on
		// the friendly-stone layer; any faster motion gives it the enemy tag again.
		if (Mathf.Abs(rigidbody2D.velocity.x) <= 1f && Mathf.Abs(rigidbody2D.velocity.y) <= 1f)
		{
			tag = "Untagged";
			gameObject.layer = LayerMask.NameToLayer("friendly-stone");
		}
		else
		{
			tag = "enemy";
			gameObject.layer = LayerMask.NameToLayer("unfrinedly-stone");
		}
		
		
		//Check if the stone is entered the moving platform
		Collider2D platformCollider = Physics2D.OverlapCircle(groundPoint.position, groundPointRadius, movingPlatformLayer);
		if (platformCollider)
		{
			if (!enteredMovingPlatform)
			{
				// Only a slow landing (both speeds within ±1) parents the stone, once per landing;
				// leaving the 0.62-radius circle clears the flag.
				if (Mathf.Abs(rigidbody2D.velocity.x) <= 1f)
				{
					if (Mathf.Abs(rigidbody2D.velocity.y) <= 1f)
					{
						enteredMovingPlatform = true;
						transform.parent = platformCollider.transform;
					}
				}
			}
		}
		else
		{
			enteredMovingPlatform = false;
			if (transform.parent != null)
			{
				if (transform.parent.name != stoneParent.name)
				{
					transform.parent = stoneParent;
				}
			}
			else
			{
				transform.parent = stoneParent;
			}
		}
		
		if (transform.position.y < destoryYLimit)
		{
			StopCoroutine("Runner");
			Destroy(gameObject);
		}
	}  
	#endregion
    
    #region Setter and Getter
    public void SetRotation(bool isRot)
    {
        IsRotating = isRot;
    }
    #endregion
}
