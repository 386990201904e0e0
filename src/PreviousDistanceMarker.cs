/*
 * Moves this marker's x to the last run's distance and labels it, but only when that distance is
 * more than 1 below the saved best.
 */
using UnityEngine;

public class PreviousDistanceMarker : MonoBehaviour
{
	public TextMesh textMesh;
	
	private float previousDistance;
	private float bestDistance;
	
	void Start ()
	{
		bestDistance = PlayerPrefs.GetFloat("BestDistance", 0);
        previousDistance = PlayerPrefs.GetFloat("PreviousDistance", 0);
		
		// With a best of 12.0 and a previous distance of 11.5, 11.5 < 11.0 is false, so the marker
		// keeps its scene position.
		if (previousDistance < bestDistance - 1)
		{
			Vector3 position = transform.position;
			position.x = previousDistance;
			transform.position = position;
			
			textMesh.text = previousDistance.ToString("0.00") + "m";
		}
	}
}
