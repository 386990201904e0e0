using UnityEngine;

/// <summary>
/// A slider handle on the control panel. Dragged, it follows the pointer along its track, from
/// TrackStart to TrackEnd in local x, and its value runs from Minimum to Maximum with it.
/// </summary>
public class LoveHandle : MonoBehaviour
{
	public Camera UICamera;
	
	public float TrackStart;
	public float TrackEnd;
	public float Minimum;
	public float Maximum;
	
	private float value;
	
	public float Value
	{
		get
		{
			return value;
		}
	}
	
	public void PushNewValue (float newValue)
	{
		value = newValue;
		
		Vector3 localPosition = transform.localPosition;
		localPosition.x = TrackStart + (value - Minimum) / (Maximum - Minimum) * (TrackEnd - TrackStart);
		transform.localPosition = localPosition;
	}
	
	void OnMouseDrag ()
	{
		Vector3 localPosition = transform.localPosition;
		float pointerX = UICamera.ScreenToWorldPoint(Input.mousePosition).x - transform.parent.position.x;
		localPosition.x = Mathf.Clamp(pointerX, TrackStart, TrackEnd);
		transform.localPosition = localPosition;
		
		value = Minimum + (localPosition.x - TrackStart) / (TrackEnd - TrackStart) * (Maximum - Minimum);
	}
}
