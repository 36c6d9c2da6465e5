/*
 * Shows the intro for four seconds and then loads the "main" scene.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {

	IEnumerator Start () {
		
		//Wait for 4 seconds
		yield return new WaitForSeconds(4);
		Application.LoadLevel("main");
	}
}
