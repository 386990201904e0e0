using UnityEngine;
using System.Collections;

public class Title : MonoBehaviour
{
	void BroadcastTransitionOutAndDestroy ()
	{
		StartCoroutine(TransitionOutAndDestroy());
	}
	
	IEnumerator TransitionOutAndDestroy ()
	{
		BroadcastMessage("TriggerTransitionOut", SendMessageOptions.DontRequireReceiver);
		// The 0.6 s wait lets the outgoing transition play, as in SettingsScreen.TransitionOut.
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}
}
