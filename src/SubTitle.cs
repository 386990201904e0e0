/*
 * Counts attempts in PlayerPrefs, adding one on every Awake, and shows the count with Digit
 * objects plus a suffix. Modulo and division split the count into six place values. Counts of 1000
 * or more move each newly used higher digit to a fixed position and call Shift. Shift moves the
 * lower digits, the suffix and the Attempt object right, moves this object left by the same
 * amount, and sends SetOriginalPosition with this object's new position.
 */
using UnityEngine;

public class SubTitle : MonoBehaviour
{
	private const float shiftAmount = 0.6f;
	
	public Digit OnesDigit;
	public Digit TensDigit;
    public Digit HundredsDigit;
    public Digit ThousandDigit;
    public Digit TenThousandDigit;
    public Digit HundredThousandDigit;

	public Digit Suffix;
	
	public GameObject Attempt;
	
	private int attempts;
	
	private Vector3 newDigitPosition;

	void Awake ()
	{
		attempts = PlayerPrefs.GetInt("Attempts", 0);
		++attempts;
		
		PlayerPrefs.SetInt("Attempts", attempts);

		newDigitPosition = new Vector3(4.1f, 0, 0);

		EnableDigits();
	}
	
	void EnableDigits ()
	{
		// For 1234: ones 4, tens 3, hundreds 2, thousands 1, and both higher places 0.
		int ones = attempts % 10;
		int tens = (attempts % 100) / 10;
		int hundreds = (attempts % 1000) / 100;
        int thousands = (attempts % 10000) / 1000;
        int tenThousands = (attempts % 100000) / 10000;
        int hundredThousands = (attempts % 1000000) / 100000;
		
		OnesDigit.EnableDigit(ones);
		TensDigit.EnableDigit(tens);
		HundredsDigit.EnableDigit(hundreds);
        ThousandDigit.EnableDigit(thousands);
        TenThousandDigit.EnableDigit(tenThousands);
        HundredThousandDigit.EnableDigit(hundredThousands);

        // Each threshold puts the newest highest digit at (4.1, 0, 0) and moves digits already
        // placed right by shiftAmount. For 12345 the ten-thousands digit ends at x 4.1 and the
        // thousands digit at 4.7, with Shift called twice, moving the lower digits 1.2 in total.
        if (attempts >= 1000)
        {
            ThousandDigit.transform.localPosition = newDigitPosition;
            Shift();
        }
        if (attempts >= 10000)
        {
            TenThousandDigit.transform.localPosition = newDigitPosition;
            Vector3 newPosition = ThousandDigit.transform.localPosition;
            newPosition.x += shiftAmount;
            ThousandDigit.transform.localPosition = newPosition;
            Shift();
        }
        if(attempts >= 100000)
        {
            HundredThousandDigit.transform.localPosition = newDigitPosition;
            Vector3 newPosition = ThousandDigit.transform.localPosition;
            newPosition.x += shiftAmount;
            ThousandDigit.transform.localPosition = newPosition;
            newPosition = TenThousandDigit.transform.localPosition;
            newPosition.x += shiftAmount;
            TenThousandDigit.transform.localPosition = newPosition;
            Shift();
        }
		
		// Counts from 10 to 19 in each hundred always use suffix index 3, so 11, 12 and 13 get 3,
		// while 21, 22 and 23 get 0, 1 and 2.
		if (tens == 1)
		{
			Suffix.EnableDigit(3);	
		}
		else if (ones == 1)
		{
			Suffix.EnableDigit(0);
		}
		else if (ones == 2)
		{
			Suffix.EnableDigit(1);
		}
		else if (ones == 3)
		{
			Suffix.EnableDigit(2);
		}
		else
		{
			Suffix.EnableDigit(3);
		}
	}
	
	void Shift ()
	{
		Vector3 localPosition = OnesDigit.transform.localPosition;
		localPosition.x += shiftAmount;
		OnesDigit.transform.localPosition = localPosition;
		
		localPosition = TensDigit.transform.localPosition;
		localPosition.x += shiftAmount;
		TensDigit.transform.localPosition = localPosition;
		
		localPosition = HundredsDigit.transform.localPosition;
		localPosition.x += shiftAmount;
		HundredsDigit.transform.localPosition = localPosition;
		
		localPosition = Suffix.transform.localPosition;
		localPosition.x += shiftAmount;
		Suffix.transform.localPosition = localPosition;
		
		localPosition = Attempt.transform.localPosition;
		localPosition.x += shiftAmount;
		Attempt.transform.localPosition = localPosition;
		
		localPosition = transform.localPosition;
		localPosition.x -= shiftAmount;
		transform.localPosition = localPosition;
		
		// Sent once per Shift call, so a count of 100000 or more sends it three times, the last
		// with the fully shifted position.
		SendMessage("SetOriginalPosition", localPosition);
	}
}
