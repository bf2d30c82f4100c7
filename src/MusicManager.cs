/*
 * Loads a named clip from Resources and plays it looping from zero volume, then fades it up to
 * maxVolume. Setting fadeOut fades it to zero and destroys the object. F3 toggles mute.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public float maxVolume = 1;
	public string songToLoad;
	public bool fadeOut;
	private AudioSource aud;
	
	void Start () {

		aud = GetComponent<AudioSource>();

		// NetworkManager sets songToLoad right after instantiating this object, which is before
		// Start runs.
		if(songToLoad != null)
		{
		aud.clip = Resources.Load(songToLoad, typeof(AudioClip)) as AudioClip;
		
		aud.volume = 0;
		aud.Play();
		aud.loop = true;
		}
		else
			Debug.Log("No song loaded");
	}
	
	void Update () {
		if(songToLoad != null)
		{
		if(aud.volume != maxVolume  && !fadeOut)
		{
			// Moves the volume at two units per second, so a fade from 0 to 1 takes half a second.
			aud.volume = Mathf.MoveTowards(aud.volume, maxVolume,Time.deltaTime*2); 
		}
		if(fadeOut)
		{
			aud.volume = Mathf.MoveTowards(aud.volume, 0,Time.deltaTime*2);
			// MoveTowards lands exactly on 0, so this equality check is reached.
			if(aud.volume == 0 )
			{
				Destroy(this.gameObject);
			}
		}
		}
		if(Input.GetKeyDown(KeyCode.F3))
		{
			aud.mute = !aud.mute;
		}
	}
}
