/*
 * Controls a pipe gate that depends on a set of switches. ChangeGateStatus checks the switches.
 * When every one is ON, it stops the player, points the camera at the gate, stops the stone
 * spawner and removes the raised stones. OpenGate and CloseGate run the gate's movie clip forward
 * or backward and change whether its collider is solid.
 */
using UnityEngine;

public class PipeGateController : MonoBehaviour
{
		public GameObject gateMovieClipObj;
		public GameObject[] switches;

		public enum GateStatus
		{
				Opened,
				Closed
		};

		public GateStatus status;

		// Use this for initialization
		void Start ()
		{
				status = GateStatus.Closed;
				ChangeGateStatus ();
		}
	
		public void ChangeGateStatus ()
		{
				if (switches == null) {
						return;
				}

				// Once the status is Opened, further switch changes are ignored.
				if (status == GateStatus.Opened) {
						return;
				}
		
				bool allSwitchesOn = true;
		
				// An empty switches array leaves allSwitchesOn true.
				foreach (GameObject ob in switches) {
						Switch s = ob.GetComponent<Switch> ();
						if (s.status == Switch.SwitchStatus.OFF) {
								allSwitchesOn = false;
								break;
						}
				}
				if (allSwitchesOn) {
						if (status != GateStatus.Opened) {
								Controls controls = GameObject.Find ("Player").GetComponent<Controls> ();
								controls.IsWaitingCamera = true;
								controls.isRunning = false;
								Camera.main.GetComponent<SmoothFollow>().followTarget=SmoothFollow.FollowTarget.PIPEGATE;
								GameObject.FindWithTag ("stonespwaner").GetComponent<StoneSpwan> ().isRunning = false;
								GameObject stones = GameObject.Find ("Stones");
								int len = stones.transform.childCount;
								for (int i = 0; i < len; i++) {
										GameObject child = stones.transform.GetChild (i).gameObject;
										// Only stones at a height of 2 or more are destroyed.
										if (child.transform.position.y >= 2) {
												Destroy (child);
										}
								}
						}
				} else {
						if (status != GateStatus.Closed) {
						} 
				}
		}

		public void OpenGate ()
		{
				if (gateMovieClipObj == null) {
						return;
				}
				
				// As a trigger, the gate no longer blocks movement.
				gateMovieClipObj.collider2D.isTrigger = true;
				pumpkin.display.MovieClip movieClip = gateMovieClipObj.GetComponent<MovieClipBehaviour> ().movieClip;
				movieClip.gotoAndPlay (movieClip.currentFrame);
				Debug.Log (movieClip.currentFrame);
		}

		public void CloseGate ()
		{	
				if (gateMovieClipObj == null) {
						return;
				}
				status = GateStatus.Closed;
				gateMovieClipObj.collider2D.isTrigger = false;
				pumpkin.display.MovieClip movieClip = gateMovieClipObj.GetComponent<MovieClipBehaviour> ().movieClip;
				// A frame outside 0–15 is set to 15 first, so the reverse playback always starts
				// inside that range.
				if (movieClip.currentFrame < 0 || movieClip.currentFrame > 15) {
						movieClip.setFrame (15);
				}
				movieClip.playBackwards ();
		}
}
