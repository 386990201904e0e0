/*
 * Keeps one child object in Digits active per shown index and hides the one shown before.
 */
using UnityEngine;

public class Digit : MonoBehaviour
{
	public GameObject[] Digits;
	
	private int currentDigit;
	
	public void EnableDigit (int digit)
	{
		// currentDigit starts at 0, so a first call with 0 changes nothing and leaves Digits[0] as
		// the scene set it.
		if (currentDigit != digit)
		{
			Digits[currentDigit].SetActive(false);
			Digits[digit].SetActive(true);
			
			currentDigit = digit;
		}
	}
}
