/*
 * Sits on a trigger at the top of the player and acts on blocks only while the player is moving
 * upward. Update records the player's last vertical direction, and OnTriggerEnter2D uses it either
 * to reveal what a mashrom-block holds or to break a solid brick-block.
 */
using UnityEngine;

public class PlayerTopPoint : MonoBehaviour
{
    #region Variable
    public GameObject player;
    private float prevY;
    private bool isUp;
    public AudioClip mashromBlockClip;     
    #endregion

    #region Custom Methods
    void Start()
    {       
        prevY = 0f;
    }
    void Update()
    {
        // isUp is recomputed only when y changes, so it keeps the last direction while y holds
        // still; for example, y going from 1.0 to 1.2 sets it true, then 1.2 to 1.1 sets it false.
        float currentY=player.transform.position.y;
        if (currentY != prevY)
        {
            isUp = false;
            if ((currentY-prevY) > 0)
                isUp = true;

            prevY = currentY;
        }
    } 
    #endregion

    #region Collission Detection  Methods
    void OnTriggerEnter2D(Collider2D col)
    {
        if (isUp)
        {
            if (col.tag == "mashrom-block")
            {
                // The renderer doubles as a used flag: hiding it means a later hit finds it
                // disabled and reveals nothing again.
                if (col.renderer.enabled == true)
                {
                    col.renderer.enabled = false;
                    for (int i = 0; i < col.gameObject.transform.childCount; i++)
                    {
                        GameObject obj = col.gameObject.transform.GetChild(i).gameObject;
                        if (obj.name == "mashrom")
                        {
                            obj.SetActive(true);
                            AudioSource audio = this.GetComponent<AudioSource>();
                            audio.clip = mashromBlockClip;
                            audio.Play();
                        }
                        else if (obj.name == "empty-block")
                        {
                            obj.SetActive(true);
                        }
                    }
                }
            }
            else if (col.tag == "brick-block" && !col.isTrigger)
            {
                // The collider is disabled before the destroy, which is delayed by 0.4 s, so the
                // brick cannot be hit again while its animation and sound play.
                col.enabled = false;  
                col.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
                col.GetComponent<AudioSource>().Play();        
                Destroy(col.gameObject,0.4f);
                
            }
        }
    }
    #endregion
}
