using UnityEngine;

/// <summary>
/// The settings button. A click opens the control panel, or closes it and saves the handle values.
/// While the panel is open the body is kinematic, so taps don't walk and rocket thrust pauses. The
/// first step sends the button off screen for the rest of the run.
/// </summary>
public class ActivateControlPanel : MonoBehaviour
{
	public GameObject SettingsScreen;
	public Player Player;
	
	private bool isActive;
	
	private Animator animator;
	
	public bool IsActive
	{
		get
		{
			return isActive;
		}
	}
	
	void Awake ()
	{
		animator = GetComponent<Animator>();
	}
	
	void OnMouseUpAsButton ()
	{
		animator.SetTrigger("ButtonPress");
		
		isActive = !isActive;
		Player.rigidbody.isKinematic = isActive;
		
		if (isActive)
		{
			SettingsScreen.SetActive(true);
			SettingsScreen.SendMessage("BroadcastTransitionIn");
		}
		else
		{
			Player.SaveData();
			SettingsScreen.SendMessage("BroadcastTransitionOut");
		}
	}
	
	void TransitionOutButton ()
	{
		SendMessage("TriggerTransitionOut");
	}
}
