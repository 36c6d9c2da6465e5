using UnityEngine;

public class HitArea : MonoBehaviour
{
		public GameObject hitTarget;
		Controls controls;

		void Start ()
		{
				controls = GameObject.Find ("Player").GetComponent<Controls> ();
		}

		void OnTriggerEnter2D (Collider2D col)
		{
				if (col.tag == "enemy") {
						hitTarget = col.gameObject;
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
						float gs = 0f;
						bool ikack = false;
						bool n=false;
						bool rotate=false;
						bool ir=false;
						if (hitTarget.name == "enemy-e1") {
								force = new Vector2 (500f, 550f);
								gs = 0f;
								n = true;
								rotate = true;
								ir=hitTarget.GetComponent<E1>().isRunning;
						} else if (hitTarget.name == "stone") {
								ir=hitTarget.GetComponent<Stone>().isRunning;
								gs=hitTarget.rigidbody2D.gravityScale;
								force = new Vector2 (800f, 0f);
						} else if (hitTarget.name == "fish") {
								force = new Vector2 (500f, 800f);
								gs = 0f;
								n = true;
								rotate = true;
								ir=hitTarget.GetComponent<Fish>().isRunning;
						}

						if (ir && hitTarget.tag != "hited-enemy") {
								hitTarget.tag = "hited-enemy";
								AudioSource source = controls.gameObject.GetComponent<AudioSource> ();
								source.clip = controls.kickClip;
								source.Play ();
								int scale = -1;
								if (controls.IsFlipedRight) {
										scale = 1;
								}
								force.x *= scale;
								if(rotate){
									hitTarget.SendMessage("SetRotation",true);
								}
								hitTarget.collider2D.isTrigger = n;
								hitTarget.rigidbody2D.gravityScale=gs;
								hitTarget.rigidbody2D.isKinematic=ikack;
								hitTarget.rigidbody2D.AddForce (force);
						}
				}
		}
}
