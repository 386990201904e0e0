// Stand-in for the share plug-in, not the plug-in: it logs the service and the message it is handed.
using UnityEngine;

public static class SPShareUtility
{
	public static void FacebookShare (string message, Texture2D image) => Debug.Log("Facebook: " + message);
	public static void TwitterShare (string message, Texture2D image) => Debug.Log("Twitter: " + message);
}
