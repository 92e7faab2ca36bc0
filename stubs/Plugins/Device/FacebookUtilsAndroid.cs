// Stand-in for the device's Facebook helper: there is no Facebook app here, so the page opens in the browser.
using UnityEngine;

public static class FacebookUtilsAndroid
{
	public static void OpenFacebookPage(string appUrl, string webUrl) { Application.OpenURL(webUrl); }
}
