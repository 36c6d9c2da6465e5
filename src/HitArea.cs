/*
 * Kicks enemies that enter this trigger while the player is attacking. OnTriggerEnter2D records
 * the tagged enemy in hitTarget and calls HitEnemy right away, and OnTriggerExit2D clears it.
 * HitEnemy chooses force, gravity and collider settings from the target's object name. A kick
 * lands only once per enemy, because the enemy is retagged on the first hit.
 */
using UnityEngine;

public class HitArea : MonoBehaviour
{
		public GameObject hitTarget;
		Controls controls;

		void Start ()
		{
				// Needs an object named "Player" that has a Controls component; if it has none,
				// controls stays null and HitEnemy does nothing.
				controls = GameObject.Find ("Player").GetComponent<Controls> ();
		}

		void OnTriggerEnter2D (Collider2D col)
		{
				if (col.tag == "enemy") {
						hitTarget = col.gameObject;
						// HitEnemy runs only on entry, so IsHitting must already be true at the
						// moment the enemy enters the area.
						HitEnemy ();
				} 
		}

		void OnTriggerExit2D (Collider2D col)
		{
				if (col.tag == "enemy") {
						hitTarget = null;
				}
		}

		private void HitEnemy ()
		{
				if (controls == null) {
						return;
				}

				if (hitTarget != null && controls.IsHitting) {
						Vector2 force = Vector2.zero;
						float gravityScale = 0f;
						bool isKinematic = false;
						bool isTrigger=false;
						bool rotate=false;
						bool isRunning=false;
						// A name that matches none of these branches leaves isRunning false, so
						// the kick below is skipped.
						if (hitTarget.name == "enemy-e1") {
								force = new Vector2 (500f, 550f);
								gravityScale = 0f;
								isTrigger = true;
								rotate = true;
								isRunning=hitTarget.GetComponent<E1>().isRunning;
						} else if (hitTarget.name == "stone") {
								isRunning=hitTarget.GetComponent<Stone>().isRunning;
								// The stone keeps its own gravity scale and gets a flat horizontal
								// push.
								gravityScale=hitTarget.rigidbody2D.gravityScale;
								force = new Vector2 (800f, 0f);
						} else if (hitTarget.name == "fish") {
								force = new Vector2 (500f, 800f);
								gravityScale = 0f;
								isTrigger = true;
								rotate = true;
								isRunning=hitTarget.GetComponent<Fish>().isRunning;
						}

						// The "hited-enemy" tag blocks repeat kicks, and it also stops
						// OnTriggerExit2D from clearing hitTarget for this object.
						if (isRunning && hitTarget.tag != "hited-enemy") {
								hitTarget.tag = "hited-enemy";
								AudioSource source = controls.gameObject.GetComponent<AudioSource> ();
								source.clip = controls.kickClip;
								source.Play ();
								int scale = -1;
								if (controls.IsFlipedRight) {
										scale = 1;
								}
								// Mirrors the push to the player's facing. A fish hit while the
								// player faces left gets (-500, 800).
								force.x *= scale;
								if(rotate){
									hitTarget.SendMessage("SetRotation",true);
								}
								hitTarget.collider2D.isTrigger = isTrigger;
								hitTarget.rigidbody2D.gravityScale=gravityScale;
								hitTarget.rigidbody2D.isKinematic=isKinematic;
								hitTarget.rigidbody2D.AddForce (force);
						}
				}
		}
}
