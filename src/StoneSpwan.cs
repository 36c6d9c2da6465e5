/*
 * Waits spwanTime seconds, again and again, and each time launches a new stone from this position
 * with Force, filing it under the Stones object. isRunning is checked again after the wait, so a
 * pause begun meanwhile skips that stone; while paused, the loop only yields one frame.
 */
using UnityEngine;
using System.Collections;

public class StoneSpwan : MonoBehaviour 
{
    public bool isRunning = true;
    public GameObject stonePrefab;
    public Vector2 Force = new Vector3(200,0);
    public float spwanTime = 1f;
	
	#region Methods
    void Start () 
	{
        StartCoroutine("Spwan");	
    }
  
    IEnumerator Spwan ()
    {
		while (true)
		{
        if (isRunning)
		{
            yield return new WaitForSeconds(spwanTime);
			if (isRunning)
			{
				GameObject stone = Instantiate(stonePrefab,transform.position,Quaternion.identity) as GameObject;
				stone.rigidbody2D.AddForce(Force);
				stone.name = "stone";
				stone.transform.parent = GameObject.Find("Stones").transform;
			}
        }
        else
		{
            yield return new WaitForSeconds(0);
		}
		}
    } 
	#endregion
}
