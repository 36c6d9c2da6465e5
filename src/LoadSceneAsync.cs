/*
 * Loads a scene additively and destroys the root object of the previous scene. Only one load runs
 * at a time, and IsDone reports whether a load is in progress.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneAsync : MonoBehaviour
{
		AsyncOperation async;
		private bool isDone = true;
		public bool IsDone {
				get {
						return isDone;
				}
		}

		public void Load (string sceneName, string prevSceneName)
		{
				// A Load call made while an earlier load is still running is dropped without any
				// message.
				if (isDone) {
						isDone = false;
						StartCoroutine (loadCoroutine (sceneName, prevSceneName));
				}
		}

		IEnumerator loadCoroutine (string sceneName, string prevSceneName)
		{	
				// The root is found by naming convention: a prevSceneName of "main" destroys the
				// object named "main-Root".
				GameObject prevSceneRootOb = GameObject.Find (prevSceneName + "-Root");
				Object.Destroy(prevSceneRootOb);
				Debug.Log ("Start Loading Additive Scene Async : " + sceneName);
				async = Application.LoadLevelAdditiveAsync(sceneName);
				yield return async;
				Debug.Log("Loading Additive Scene Async Completed");
				isDone = true;
		}
}
