// Stand-in for the ads plugin: no ads are shown here.
using UnityEngine;

public static class AdAdapter
{
	public static int GetAdMobHeight(bool adsShown) { return 0; }

	public static void ShowInterstitial() { Debug.Log("Ads: no interstitial shown"); }
}
