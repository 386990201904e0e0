/*
 * Applies the saved volume to the AudioListener at Start, using 1 when none is stored.
 */
using UnityEngine;

public class AudioSettings : MonoBehaviour
{
	void Start ()
	{
		AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);	
	}
}
