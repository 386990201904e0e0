/*
 * Shows the whale's best distance with a leading asterisk and two decimals, refreshed every 0.2
 * seconds by an endless coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class BestDistanceTravelled : MonoBehaviour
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
			textMesh.text = "*" + SpermWhale.BestDistanceTravelled.ToString("0.00") + "m";
			yield return new WaitForSeconds(0.2f);
		}
	}
}
