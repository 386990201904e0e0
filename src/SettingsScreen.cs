/*
 * Handles a settings panel's entry and exit. BroadcastTransitionIn resets the children off-screen
 * and starts their transition in. BroadcastTransitionOut starts their transition out and
 * deactivates this object 0.6 seconds later. While isReturning is set, Update eases the object
 * back to (0, 0, 37.5).
 */
using UnityEngine;
using System.Collections;

public class SettingsScreen : MonoBehaviour
{
	private Vector3 localPosition;
	
	private bool isReturning;
	
	void Start ()
	{
		localPosition = new Vector3(0, 0, 37.5f);
		BroadcastMessage("SetOffScreenPosition", SendMessageOptions.DontRequireReceiver);
	}
	
	void BroadcastTransitionIn ()
	{
		BroadcastMessage("SetOffScreenPosition", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("TriggerTransitionIn", SendMessageOptions.DontRequireReceiver);
		// Stopping coroutines cancels a pending TransitionOut, so a panel reopened within 0.6 s is
		// not then deactivated.
		StopAllCoroutines();
	}
	
	void BroadcastTransitionOut ()
	{
		StartCoroutine(TransitionOut());
	}
	
	IEnumerator TransitionOut ()
	{
		BroadcastMessage("TriggerTransitionOut", SendMessageOptions.DontRequireReceiver);
		// The delay gives the children's out-transition time to play before SetActive(false) hides
		// the whole panel.
		yield return new WaitForSeconds(0.6f);
		gameObject.SetActive(false);
	}
	
	void Update ()
	{
		if (isReturning)
		{
			transform.localPosition += (localPosition - transform.localPosition) * 2 * Time.deltaTime;
			
			if (Vector3.Magnitude(localPosition - transform.localPosition) < 0.01f)
			{
				isReturning = false;
				transform.localPosition = localPosition;
			}
		}
	}
	
	void ReturnToLocalPosition()
	{
		isReturning = true;
	}
	
	void DontReturnToLocalPosition()
	{
		isReturning = false;
	}
}
