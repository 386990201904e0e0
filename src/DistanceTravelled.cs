/*
 * Shows the whale's current distance with two decimals and an "m", refreshed every 0.2 seconds by
 * a coroutine that never ends.
 */
using UnityEngine;
using System.Collections;

public class DistanceTravelled : MonoBehaviour
{
	public SpermWhale SpermWhale;
	private TextMesh textMesh;

	void Start ()
	{
		textMesh = GetComponent<TextMesh>();
		StartCoroutine(UpdateText());
	}

	IEnumerator UpdateText ()
	{
		while (true)
		{
			textMesh.text = SpermWhale.DistanceTravelled.ToString("0.00") + "m";
			yield return new WaitForSeconds(0.2f);
		}
	}
}
