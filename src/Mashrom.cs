/*
 * Runs a power-up that rises out of a block, walks sideways, and makes the player big on contact.
 * Start plays the rise and only then sets isRunning. FixedUpdate patrols and turns at obstacles.
 * Contact through a collision or a trigger calls CheckPlayer, which starts the player's grow step.
 * One second later DisposeMashrom finishes it.
 */
using UnityEngine;
using System.Collections;

public class Mashrom : MonoBehaviour
{

		public float xspeed = 1.8f;
		public Transform rightPoint;
		public Transform leftPoint;
		public Transform BottomPoint;
		private bool isRunning;
		public LayerMask fliplayer;
		public LayerMask ground;
		public LayerMask player;

		// Use this for initialization
		IEnumerator Start ()
		{
				// While rising the object is a kinematic trigger, so it passes through the block
				// it comes out of.
				collider2D.isTrigger = true;
				collider2D.rigidbody2D.isKinematic=true;
				float targetY=transform.position.y+0.8f;
				// It rises 0.8 units in steps of 0.02, which takes 40 steps with a wait of at
				// least 0.01656 s each.
				while (transform.position.y<targetY) {
						transform.Translate (0, 0.02f, 0);
						yield return new WaitForSeconds (0.01656f);
				}
				
				collider2D.isTrigger = false;
				collider2D.rigidbody2D.isKinematic=false;
				yield return new WaitForSeconds (0.5f);
				transform.Translate (0, 0, -3);
				isRunning = true;
		}

		void FixedUpdate ()
		{
				// This check runs even before isRunning is set, so anything that rises above y = 8
				// is removed.
				if (transform.position.y >= 8) {
						Destroy (gameObject);
				}
				if (!isRunning) {
						return;
				}
				bool isFliped = Physics2D.OverlapPoint (rightPoint.position, fliplayer) || Physics2D.OverlapPoint (leftPoint.position, fliplayer);
				bool isGrounded = Physics2D.OverlapCircle (BottomPoint.position, 0.3f, ground);
				bool playerIsDetectedRight = Physics2D.OverlapCircle (rightPoint.position, 0.02f, player);
				bool playerIsDetectedLeft = Physics2D.OverlapCircle (leftPoint.position, 0.02f, player);
				// On the ground and clear of the player it is solid. In the air with the player at
				// its side it becomes a trigger. Any other case keeps the previous setting.
				if (isGrounded && !playerIsDetectedRight && !playerIsDetectedLeft) {
						collider2D.isTrigger = false;
				} else if (!isGrounded) {
						if (playerIsDetectedRight || playerIsDetectedLeft) {
								collider2D.isTrigger = true;
						}
				}
		
				if (isFliped) {
						Flip ();
				}
				transform.Translate (xspeed * Time.deltaTime, 0, 0);
		}

		void Flip ()
		{
				xspeed *= -1;
		}

		void OnCollisionEnter2D (Collision2D col)
		{
				CheckPlayer (col.collider);
		}

		void OnTriggerEnter2D (Collider2D col)
		{
				CheckPlayer (col);
		}

		void CheckPlayer (Collider2D col)
		{
				// The isRunning guard makes sure the pickup happens only once, even if a collision
				// and a trigger both arrive.
				if (col.gameObject.name == "Player" && isRunning) {
						isRunning = false;
						collider2D.enabled=false;
						rigidbody2D.isKinematic=true;
						GetComponent<AudioSource>().Play();
						// The object is hidden instead of destroyed, so the sound and the
						// one-second Invoke can still run.
						renderer.enabled=false;
						// The player is frozen as kinematic while it grows, and DisposeMashrom
						// releases it.
						col.gameObject.rigidbody2D.isKinematic=true;
						Controls controls = col.gameObject.GetComponent<Controls> ();
						controls.IsGrowing=true;
						controls.ResetSmall1();
						controls.ResetSmall2();
						Invoke("DisposeMashrom",1);
				}
		}

		void DisposeMashrom ()
		{
				Controls controls = GameObject.Find ("Player").GetComponent<Controls> ();
				controls.rigidbody2D.isKinematic = false;
				controls.ResetSmall3();
				controls.isBig = true;
				controls.IsGrowing = false; 
				Destroy (gameObject);
		}
}
