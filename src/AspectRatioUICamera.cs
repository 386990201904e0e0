/*
 * Sets this camera's orthographic size once in Awake from three aspect bands: at least 1.77, at
 * least 1.5, or below.
 */
using UnityEngine;

public class AspectRatioUICamera : MonoBehaviour
{
	void Awake ()
	{
		if (camera.aspect >= 1.77f)
		{
			camera.orthographicSize = 3.3f;
		}
		else if (camera.aspect >= 1.5f)
		{
			camera.orthographicSize = 3.9f;
		}
		else
		{
			camera.orthographicSize = 4.4f;
		}
	}
}
