using UnityEngine;

public class MovieClipPlayer : MonoBehaviour
{
		void Start ()
		{

				pumpkin.display.MovieClip ez = GetComponent<MovieClipBehaviour> ().movieClip;
				ez.gotoAndPlay (1);
		}

}
