using UnityEngine;

[System.Serializable]
public class MP4 : MonoBehaviour
{
	public void Start()
	{
	    var scale = Camera.main.aspect;
	    var localScale = transform.localScale;
	    localScale.x = scale;
	    transform.localScale = localScale;
	}

	public void Play()
	{
		StartCoroutine("Playing");
	}

	public void Playing()
	{
		PlayClip();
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
