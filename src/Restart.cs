/*
 * A click calls PlayIntro and reloads the scene when AdvertisementInterstitial's ShowAd returns
 * false. SpinRestart plays this object's animation.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{	
	void OnMouseUpAsButton()
	{
		SpinMasterDJ.Instance.PlayIntro();
			
		if (!AdvertisementInterstitial.Singleton.ShowAd())
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	void SpinRestart ()
	{
		animation.Play();
	}
}
