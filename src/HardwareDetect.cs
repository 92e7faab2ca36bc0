using UnityEngine;

public static class HardwareDetect
{
	// The graphics quality levels as GameManager stores them.
	public const int SimpleIndex = 0;
	public const int GoodIndex = 1;
	public const int BeautifulIndex = 2;
	public const int FantasticIndex = 3;

	// A tablet-sized screen: its shorter side is at least 3.5 inches (at 160 dpi when the dpi is
	// unknown).
	public static bool IsLargeScreen()
	{
		float dpi = Screen.dpi == 0 ? 160 : Screen.dpi;
		return Mathf.Min(Screen.width, Screen.height) / dpi >= 3.5f;
	}
}
