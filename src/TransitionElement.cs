/*
 * Driven by messages: TriggerTransitionIn or TriggerTransitionOut sets a target that Update eases
 * toward, SetOffScreenPosition jumps off screen at once, and SetOriginalPosition replaces the rest
 * position taken in Awake.
 */
using UnityEngine;

/// <summary>
/// An element that slides between its rest position and an off-screen one, easing as GameOver does.
/// </summary>
public class TransitionElement : MonoBehaviour
{
	public Vector3 OffScreenOffset;
	
	private Vector3 originalPosition;
	private Vector3 targetPosition;
	
	private bool isMoving;
	
	void Awake ()
	{
		originalPosition = transform.localPosition;
	}
	
	void SetOriginalPosition (Vector3 position)
	{
		originalPosition = position;
	}
	
	void SetOffScreenPosition ()
	{
		transform.localPosition = originalPosition + OffScreenOffset;
	}
	
	void TriggerTransitionIn ()
	{
		targetPosition = originalPosition;
		isMoving = true;
	}
	
	void TriggerTransitionOut ()
	{
		targetPosition = originalPosition + OffScreenOffset;
		isMoving = true;
	}
	
	void Update ()
	{
		if (isMoving)
		{
			// Each frame closes 2 × deltaTime of the gap, which is 4% at 0.02 s, so the motion
			// slows near the end until it snaps into place within 0.01.
			transform.localPosition += (targetPosition - transform.localPosition) * 2 * Time.deltaTime;
			
			if (Vector3.Magnitude(targetPosition - transform.localPosition) < 0.01f)
			{
				isMoving = false;
				transform.localPosition = targetPosition;
			}
		}
	}
}
