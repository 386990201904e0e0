/*
 * Sets this camera's orthographic size once in Awake from its aspect ratio; narrower screens get a
 * larger size.
 */
using UnityEngine;

public class AspectRatioMainCamera : MonoBehaviour
{
	void Awake ()
	{
		if (camera.aspect >= 1.77f)
		{
			camera.orthographicSize = 7.0f;
		}
		else if (camera.aspect >= 1.5f)
		{
			camera.orthographicSize = 8.2f;
		}
		else
		{
			camera.orthographicSize = 9.4f;
		}
	}
}
