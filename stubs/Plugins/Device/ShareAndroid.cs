// Stand-in for the device's share helper: what would be shared is written to the log.
using UnityEngine;

public static class ShareAndroid
{
	public static void OpenAndroidShare(string text, string imagePath) { Debug.Log("Share: " + text + " [" + imagePath + "]"); }
}
