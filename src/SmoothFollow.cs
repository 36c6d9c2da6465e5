/*
 * Moves the camera along x only, easing with SmoothDamp toward a target plus a fixed horizontal
 * offset and clamping between two limits. The target is normally the player; Switch sets it to
 * SWITCHLOCK, and PIPEGATE pans to the gate. Near the gate or lock, a coroutine opens it, waits,
 * and hands the target back to the player with isReturnToPlayer set. Once the camera is back near
 * the player, it re-measures its offset and restarts the player's Controls, the camera-pauseob1
 * HVMoving and the stone spawner.
 */
using UnityEngine;
using System.Collections;

public class SmoothFollow : MonoBehaviour
{
    public enum FollowMethod
    {
        UPDATE,
        FIXEDUPDATE
    }
    public enum FollowTarget
    { 
            PLAYER,
            PIPEGATE,
            SWITCHLOCK
    }

    #region Public Memebers
    public GameObject player;
    public GameObject pipeGate;
    public GameObject switchLock;   
    public FollowTarget followTarget;
    public FollowMethod followMethod;
    public float minxlimit = 0;
    public float maxxlimit = 0;
    #endregion

    #region Private Members
    private float xoffset;
    private float yoffset;
    private float velocity;

    private GameObject target;

    //Does player have to go back
    private bool isReturnToPlayer;

    //Camera Movement Parameters
    private float smoothTime = 0.05f;
    public float cameraReturnOffset;

    //Switch Script when its true, if its false it won't work
    public bool follow = true;
    #endregion

    #region Initialize
    void Start()
    {
        // References are found again by name when they are unset or point at a differently named
        // object. minxlimit is overwritten with the start x, so maxxlimit must be set in the
        // editor at or above it. xoffset is the absolute x gap to the player; for example, a
        // camera at 3 and a player at 0 give 3, so the camera always aims that far to the right of
        // its target.
        follow = true;
        //Find the player
        if (player == null)
            player = GameObject.Find("Player");
        else if (player != null && player.name != "Player")
            player = GameObject.Find("Player");

        //Find Pipe-Gate

        if (pipeGate == null)
            pipeGate = GameObject.Find("pipe-gate");
        else if (pipeGate != null && pipeGate.name != "pipe-gate")
            pipeGate = GameObject.Find("pipe-gate");

        //Find Switch-Lock
        if (switchLock == null)
            switchLock = GameObject.Find("switch-lock");
        else if (switchLock != null && switchLock.name != "switch-lock")
            switchLock = GameObject.Find("switch-lock");

        //the min limit is the camera start position
        minxlimit = this.transform.position.x;

        //calclate the x offset to be folowed
        xoffset = Mathf.Max(transform.position.x, player.transform.position.x) - Mathf.Min(transform.position.x, player.transform.position.x);
    }
    #endregion

    #region Update
    void Update()
    {
        if (followMethod == FollowMethod.UPDATE)
        {
            CameraFollow();
        }
    }
    #endregion

    #region Fixed Update
    void FixedUpdate()
    {
        if (followMethod == FollowMethod.FIXEDUPDATE)
        {
            CameraFollow();
        }
    }
    #endregion

    #region Camera Following Methods
    private void CameraFollow()
    {
        if (!follow)
        {
            return;
        }

        if (followTarget == FollowTarget.PLAYER)
        {
            //check if isReturnToPlayer is true
            //then enable player movement and change target to player
            target = player;
            // While returning, the camera eases with smoothTime 1. Once it is within
            // cameraReturnOffset of its aim (the player's x plus xoffset), xoffset is re-measured
            // from its gap to the player so the camera keeps its place instead of jumping, and the
            // paused objects are restarted.
            if (isReturnToPlayer)
            {
                if (Vector2.Distance(new Vector2(this.transform.position.x, 0), new Vector2(target.transform.position.x + xoffset, 0)) <= cameraReturnOffset)
                {
                    xoffset = System.Math.Max(transform.position.x, player.transform.position.x) - System.Math.Min(transform.position.x, player.transform.position.x);
                    isReturnToPlayer = false;
                    Controls control = player.GetComponent<Controls>();
                    control.isRunning = true;
                    control.IsWaitingCamera = false;
                    GameObject obj = GameObject.FindWithTag("camera-pauseob1");
                    obj.GetComponent<HVMoving>().isRunning = true;
                    GameObject.FindWithTag("stonespwaner").GetComponent<StoneSpwan>().isRunning = true;
                }

                smoothTime = 1f;

            }
            else
            {
                // Normal tracking uses 0.05 s so the camera stays tight on the player.
                smoothTime = 0.05f;
            }

        }
        else if (followTarget == FollowTarget.PIPEGATE)
        {
            //when the target is pipe-gate then slow the camera at 2.8 unit from the pipe gate
            //then delay the pipe-gate to open with 0.4 seconds.
            //then enable the player and make the pipe-gate reach its destination.
            //then returen to the player            
            target = pipeGate;

            smoothTime = 1f;
            // Within 2.8 units on x, the PipeGateController on the gate's parent is marked and the
            // delayed opening is started.
            if (Vector2.Distance(new Vector2(this.transform.position.x, 0), new Vector2(target.transform.position.x, 0)) <= 2.8f)
            {
                PipeGateController pipeGateContComp = target.transform.parent.gameObject.GetComponent<PipeGateController>();

                if (pipeGateContComp.status != (PipeGateController.GateStatus.Opened))
                {
                    pipeGateContComp.status = PipeGateController.GateStatus.Opened;
                    StartCoroutine(DelayOpeningGate(pipeGateContComp));
                }

            }
        }
        else if (followTarget == FollowTarget.SWITCHLOCK)
        {
            target = switchLock;
            smoothTime = 1f;
            // Within 2.0 units on x, the lock's HVMoving is set running before the coroutine
            // starts, so the isRunning check keeps later frames from starting another one.
            if (Vector2.Distance(new Vector2(this.transform.position.x, 0), new Vector2(target.transform.position.x, 0)) <= 2.0f)
            {
                HVMoving hvMovingComp = target.gameObject.GetComponent<HVMoving>();
                if (hvMovingComp != null && !hvMovingComp.isRunning)
                {
                    hvMovingComp.isRunning = true;
                    StartCoroutine(DelayOpeningLock(hvMovingComp));
                }
            }
        }

        //Making the Camera follew target
        float xCameraPosition = Mathf.SmoothDamp(this.transform.position.x, target.transform.position.x + xoffset, ref velocity, smoothTime);

        // Only x is eased; y and z are kept. The shared velocity carries over when the target
        // changes, so a pan starts from the camera's current speed.
        float yCameraPosition = this.transform.position.y;

        this.transform.position = new Vector3(Mathf.Clamp(xCameraPosition, minxlimit, maxxlimit), yCameraPosition, this.transform.position.z);
    }

    IEnumerator DelayOpeningLock(HVMoving hvMovingComp)
    {
        // A return threshold of 0.2 units is used after the lock, against 2 after the gate. The
        // lock's HVMoving is stopped 0.2 s later, and 1.6 s after that the camera turns back to
        // the player.
        cameraReturnOffset = 0.2f;
        yield return new WaitForSeconds(0.2f);
        hvMovingComp.StopRunning();
        yield return new WaitForSeconds(1.6f);
        isReturnToPlayer = true;
        followTarget = FollowTarget.PLAYER;
        StopCoroutine("DelayOpeningLock");
        yield return new WaitForSeconds(0);
    }
    IEnumerator DelayOpeningGate(PipeGateController pipeGateContComp)
    {
        cameraReturnOffset = 2f;
        yield return new WaitForSeconds(0.4f);
        pipeGateContComp.OpenGate();
        yield return new WaitForSeconds(1.6f);
        isReturnToPlayer = true;
        followTarget = FollowTarget.PLAYER;
        StopCoroutine("DelayOpeningGate");
        yield return new WaitForSeconds(0);
    }
    #endregion
}
