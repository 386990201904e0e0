using UnityEngine;

/// <summary>
/// The music player: one instance, kept across level loads, playing the intro or back-home clip.
/// </summary>
public class SpinMasterDJ : MonoBehaviour
{
	public AudioClip Intro;
	public AudioClip BackHome;
	
	private static SpinMasterDJ instance;
	
	public static SpinMasterDJ Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake ()
	{
		// Every load of the level brings another player; only the first stays.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void PlayIntro ()
	{
		Play(Intro);
	}
	
	public void PlayBackHome ()
	{
		Play(BackHome);
	}
	
	void Play (AudioClip clip)
	{
		audio.clip = clip;
		audio.Play();
	}
}
