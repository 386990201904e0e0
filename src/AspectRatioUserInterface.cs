/*
 * Sets local y once in Awake from the parent camera's aspect ratio: 0 at 1.77 or wider, -1.2 from
 * 1.5, otherwise -2.5.
 */
using UnityEngine;

public class AspectRatioUserInterface : MonoBehaviour
{
	void Awake ()
	{
		Vector3 localPosition = transform.localPosition;

		if (transform.parent.camera.aspect >= 1.77f)
		{
			localPosition.y = 0.0f;
		}
		else if (transform.parent.camera.aspect >= 1.5f)
		{
			localPosition.y = -1.2f;
		}
		else
		{
			localPosition.y = -2.5f;
		}
		
		transform.localPosition = localPosition;
	}
}
