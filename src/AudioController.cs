/*
 * Plays the attached audio at start if sound is enabled, else stops it.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(GlobalClass.GameDataAccess.soundOn)
		{
			audio.Play();
		}
		else
		{
			
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}
	}
}
