/*
 * Turns a switch on when a collider tagged player-switch-point enters it, swaps its lamp
 * animations and tells the gate's PipeGateController to change state. Once the switch is on, the
 * trigger ignores further touches, and isTriggeredEntered also blocks repeat entries until the
 * collider leaves. The switch with switchOrder 1 also halts the player's Controls and the
 * camera-pauseob1 HVMoving and points the camera at the switch lock; SmoothFollow restarts them
 * once the camera returns to the player.
 */
using UnityEngine;

public class Switch : MonoBehaviour 
{
    public enum SwitchStatus
    {
        ON,
        OFF
    };

    public SwitchStatus status;

    public GameObject switchOnMovieClipObj; 
    public GameObject switchOffMovieClipObj;
    public GameObject gateContainer;      
    private bool isTriggeredEntered;
    public int switchOrder;
    #region OnTriggerEnter2D
   
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "player-switch-point")
        {            
            // Both early returns come before the flag is set, so touching a switch that is already
            // on changes nothing.
            if (isTriggeredEntered)
                return;
            if (status == SwitchStatus.ON)
                return;
            isTriggeredEntered = true;
            if(status == SwitchStatus.ON)
            {
                status = SwitchStatus.OFF;
            }
            else if(status == SwitchStatus.OFF)
            {
                status = SwitchStatus.ON;
            }      
        
            //the switch will change pipe gate
            ChangeSwitchStatus();
        }       
        
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag == "player-switch-point")
        {
             isTriggeredEntered = false;
        }
    }
    #endregion
    
    #region Start
    void Start()
    {
        //set the default status of switch to off
        status = SwitchStatus.OFF;

        //on trigger enter of the switch is disabled at first
        isTriggeredEntered = false;
        
        //set the pipe gate to the fiset status selected before
        ChangeSwitchStatus();
    }
    #endregion
    
    #region Change Switch Status
    private void ChangeSwitchStatus()
    {
        if (status == SwitchStatus.ON)
        { 
            if (switchOrder == 1)
            {
                // Requires an object named Player with Controls, an object tagged camera-pauseob1
                // with HVMoving, and a main camera carrying SmoothFollow.
                Controls control = GameObject.Find("Player").GetComponent<Controls>();
                control.isRunning = false;
                control.IsWaitingCamera = true;
                GameObject obj = GameObject.FindWithTag("camera-pauseob1");
                obj.GetComponent<HVMoving>().isRunning = false;
                Camera.main.GetComponent<SmoothFollow>().followTarget = SmoothFollow.FollowTarget.SWITCHLOCK;
            }
            
            //stop lamp switch off animation
            StopSwitchOffAnimation();
            //show lamp switch on animation
            PlaySwitchOnAnimation();
        }
        else if (status == SwitchStatus.OFF)
        {
            //stop lamp switch on animation
            StopSwitchOnAnimation();
            //show lamp switch off animation
            PlaySwitchOffAnimation();
        }
        // Called in both branches, so the gate is updated at load with the switch off as well as
        // on every switch-on.
        gateContainer.GetComponent<PipeGateController>().ChangeGateStatus();        
    }
    #endregion
    
    #region Animation Methods
    private void PlaySwitchOnAnimation()
    {    
        // A missing clip object is skipped, and a clip that is already playing keeps running
        // instead of restarting from frame 1.
        if (switchOnMovieClipObj == null)
					return;
        switchOnMovieClipObj.SetActive(true);
        if (!switchOnMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying)
        {
            switchOnMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
        }
    }

    private void PlaySwitchOffAnimation()
    {
        if (switchOffMovieClipObj == null)
					return;
        switchOffMovieClipObj.SetActive(true);
        if (!switchOffMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.isPlaying)
        {
            switchOffMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndPlay(1);
        }
    }

    private void StopSwitchOffAnimation()
    {
        if (switchOffMovieClipObj == null)
					return;
        // Stopping rewinds the clip to frame 1 before hiding it, so the next play starts from the
        // beginning; a clip that is already hidden is left alone.
        if (switchOffMovieClipObj.activeSelf)
        {
            switchOffMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
            switchOffMovieClipObj.SetActive(false);          
        }
    }

    private void StopSwitchOnAnimation()
    {
        if (switchOnMovieClipObj == null)
					return;
        if (switchOnMovieClipObj.activeSelf)
        {
            switchOnMovieClipObj.GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
            switchOnMovieClipObj.SetActive(false);          
        }
    }
    #endregion
}
