/*
 * Works as a mute toggle. In Awake, the saved "Volume" picks the starting state and material. Each
 * click flips the state, saves 0 or 1 as the volume and applies it to the AudioListener at once.
 */
using UnityEngine;

public class AudioButton : MonoBehaviour
{
	private bool isActive;

	public Material ActiveMaterial;
	public Material InActiveMaterial;
	
	private Animator animator;
	
	void Awake ()
	{
		animator = GetComponent<Animator>();
		
		// With a default of 1 the first run starts unmuted, and any stored value above 0.5 counts
		// as on.
		if (PlayerPrefs.GetFloat("Volume", 1) > 0.5f)
		{
			isActive = true;
			renderer.material = ActiveMaterial;
		}
		else
		{
			isActive = false;
			renderer.material = InActiveMaterial;
		}
	}
	
	void OnMouseUpAsButton ()
	{
		animator.SetTrigger("ButtonPress");
		
		if (isActive)
		{
			isActive = false;
			renderer.material = InActiveMaterial;
			PlayerPrefs.SetFloat("Volume", 0);
			AudioListener.volume = 0;
		}
		else
		{
			isActive = true;
			renderer.material = ActiveMaterial;
			PlayerPrefs.SetFloat("Volume", 1);
			AudioListener.volume = 1;
		}
	}
}
