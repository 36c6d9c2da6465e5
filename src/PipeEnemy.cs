/*
 * Moves this object up and down between its start height and 1.8 units below it. It pauses for
 * startTime at each end.
 */
using UnityEngine;
using System.Collections;

public class PipeEnemy : MonoBehaviour
{
		public float startTime;
		private float ySpeed = 1.5f;

		IEnumerator Start ()
		{
				float yoffset = 1.8f;
				float minTargetPos = transform.position.y - yoffset;
				float maxTargetPos = transform.position.y;
				while (true) {
						// The object starts at the top bound, so the first pass flips ySpeed to
						// −1.5, waits, and then moves down. The clamp keeps the position inside
						// the bounds, so reaching a bound is always detected.
						if (transform.position.y >= maxTargetPos || transform.position.y <= minTargetPos) {
								ChangeDirection ();
								yield return new WaitForSeconds (startTime);
						}
						transform.Translate (0, ySpeed * Time.deltaTime, 0);
						transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, minTargetPos, maxTargetPos), transform.position.z);
						yield return new WaitForSeconds (0.01f);
				}
		}

		private void ChangeDirection ()
		{
				ySpeed *= -1;
		}
}
