/*
 * Stretches the object to the camera's aspect ratio and plays its material's movie texture or its
 * audio source.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MP4 : MonoBehaviour
{
	public void Start()
	{
	    // A 16:9 camera gives an x scale of about 1.78.
	    var scale = Camera.main.aspect;
	    var localScale = transform.localScale;
	    localScale.x = scale;
	    transform.localScale = localScale;
	}

	public void Play()
	{
		StartCoroutine("Playing");
	}

	public IEnumerator Playing()
	{
		PlayClip();
		yield break;
	}

	public void PlayClip()
	{
		((MovieTexture)renderer.material.mainTexture).Play();
	}

	public void PlaySound()
	{
		GetComponent<AudioSource>().Play();
	}
}
