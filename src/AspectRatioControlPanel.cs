/*
 * Sets this object's local y once in Awake from the parent camera's aspect ratio, keeping x and z,
 * so wider screens place it higher.
 */
using UnityEngine;

public class AspectRatioControlPanel : MonoBehaviour
{
	void Awake ()
	{
		Vector3 localPosition = transform.localPosition;

		if (transform.parent.camera.aspect >= 1.77f)
		{
			localPosition.y = -1.4f;
		}
		else if (transform.parent.camera.aspect >= 1.5f)
		{
			localPosition.y = -2.0f;
		}
		else
		{
			localPosition.y = -2.5f;
		}
		
		transform.localPosition = localPosition;
	}
}
