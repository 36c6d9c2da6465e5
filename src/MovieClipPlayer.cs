using UnityEngine;

public class MovieClipPlayer : MonoBehaviour
{
		void Start ()
		{

				pumpkin.display.MovieClip movieClip = GetComponent<MovieClipBehaviour> ().movieClip;
				movieClip.gotoAndPlay (1);
		}

}
