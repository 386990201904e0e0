/*
 * On Start this object tells its children to move off-screen, and BroadcastTransitionIn tells them
 * to transition in. While isReturning is set, Update eases the object back to (0, 0, 37.5).
 */
using UnityEngine;

public class GameOver : MonoBehaviour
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
		BroadcastMessage("TriggerTransitionIn", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update ()
	{
		if (isReturning)
		{
			// Each frame closes 2 × deltaTime of the remaining gap, about 3.3% at 60 fps. The snap
			// below ends the easing once the gap is under 0.01.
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
