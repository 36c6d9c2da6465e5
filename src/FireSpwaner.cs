/*
 * Repeatedly spawns copies of firePrefab at this object's position and parents them under the
 * scene object named Fires, pausing while isRunning is false.
 */
using UnityEngine;
using System.Collections;

public class FireSpwaner : MonoBehaviour
{
    
    public GameObject firePrefab;
    public float spwanTime = 1;
    public bool isRunning = true;
    
    // Use this for initialization
    void Start()
    {
        StartCoroutine("Spwan");
        
    }
    
    IEnumerator Spwan()
    {
        
        while (true)
        {
            
            if (isRunning)
            {
                
                yield return new WaitForSeconds(spwanTime);
                // Checked again after the wait so that clearing isRunning mid-wait cancels the
                // pending spawn.
                if(isRunning){
                    GameObject fire = Instantiate(firePrefab, this.transform.position, Quaternion.identity) as GameObject;
                    fire.name = "green-fire";
                    fire.transform.parent = GameObject.Find("Fires").transform;
                }
            }
            else
            {
                // While paused the loop waits a frame and checks again.
                yield return new WaitForSeconds(0f);
            }
            
        }
        
    }
    
}
