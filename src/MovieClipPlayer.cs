/*
 * Starts this object's movie clip at frame 1.
 */
using UnityEngine;

public class MovieClipPlayer : MonoBehaviour
{
		void Start ()
		{

				GetComponent<MovieClipBehaviour> ().movieClip.gotoAndPlay (1);
		}

}
