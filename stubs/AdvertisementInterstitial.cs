// Stand-in for the interstitial ad service, not the service: it shows no ad.
public class AdvertisementInterstitial
{
	public static readonly AdvertisementInterstitial Singleton = new AdvertisementInterstitial();

	/// <summary>False: no ad was shown, so the caller goes on by itself.</summary>
	public bool ShowAd () => false;
}
