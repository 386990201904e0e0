/*
 * On click, plays the press animation and hands a message built from the saved attempt count and
 * best distance, plus Image, to the share service chosen in ShareService.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {

	public enum ShareStatus{
		Facebook, 
		Twitter
	};

	public ShareStatus ShareService;
	public Texture2D Image;
	Animator animator;

	// Use this for initialization
	void Start () 
	{
		animator = gameObject.GetComponent<Animator>();
	}
	
	void OnMouseUpAsButton()
	{
		animator.SetTrigger ("ButtonPress");

		int numOfAttempts = PlayerPrefs.GetInt("Attempts", 0);
		int ones = numOfAttempts % 10;
		int tens = (numOfAttempts % 100) / 10;
		
		string suffix;
		// A tens digit of 1 forces "th", so 11, 12 and 13 read 11th, 12th, 13th, while 21 gives
		// 21st.
		if (tens == 1)
			suffix = "th";
		else if (ones == 1)
			suffix = "st";
		else if (ones == 2)
			suffix = "nd";
		else if (ones == 3)
			suffix = "rd";
		else
			suffix = "th";

		// Two decimals, so 3.456 becomes "3.46m".
		string distance = PlayerPrefs.GetFloat("BestDistance", 0).ToString("0.00") + "m";
		
		string message = "Playing #iTrousers and on the " + numOfAttempts + suffix + " attempt! Best distance travelled is " + distance + ". Available on a mobile device near you!";
		switch (ShareService)
		{
		case ShareStatus.Facebook:
			SPShareUtility.FacebookShare(message, Image);
			break;

		case ShareStatus.Twitter:
			SPShareUtility.TwitterShare(message, Image);
			break;
		}

	}
}
