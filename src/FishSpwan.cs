/*
 * Launches a new fish from this object's position every spwanTime seconds, starting immediately,
 * gives each a scale, a random tilt and a random upward push, and parents it under the scene
 * object named Fishes.
 */
using UnityEngine;
using System.Collections;

public class FishSpwan : MonoBehaviour {
    
    public GameObject fishPrefab;
    public Vector2 fishScale = new Vector2(0.8475736f,0.8475736f);
    public bool allowRotate = true;
    public float spwanTime = 1;
    public float xForce = 200;
    public float yMinForce = 600;
    public float yMaxForce = 800;
    
    // Use this for initialization
    void Start () {
        StartCoroutine("Spwan");
        
    }
    
    IEnumerator Spwan () {
        
        while (true) {
            
            GameObject fish = Instantiate (fishPrefab, this.transform.position, Quaternion.identity) as GameObject;
            fish.transform.localScale = fishScale;

            // A negative xForce sends the fish left, so its x scale is mirrored and the tilt range
            // becomes positive.
            int sign = -1;
            if(xForce < 0) {
                sign = 1;
                Vector2 scale = fish.transform.localScale;
                scale.x *= -1;
                fish.transform.localScale = scale;
            }

            if(allowRotate){
                // Integer arguments select the integer overload of Random.Range, so tilts are
                // whole degrees.
                fish.transform.Rotate(new Vector3(0, 0, Random.Range(sign * 5, sign * 80)));
            }
            
            // Apply force
            fish.rigidbody2D.AddForce(new Vector2(xForce, Random.Range(yMinForce, yMaxForce)));
            fish.name = "fish";
            fish.transform.parent =  GameObject.Find("Fishes").transform;
            
            yield return new WaitForSeconds(spwanTime);
        }
        
        
        
    }
    
}
