// Stand-in for the Unity engine's API (Unity is not on this machine): Application.CaptureScreenshot, which writes a blank
// placeholder PNG of the screen's size (nothing is drawn); a relative path is relative to persistentDataPath.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int scale = Math.Max(superSize, 1);
			string path = Path.GetFullPath(Path.Combine(persistentDataPath, filename));
			File.WriteAllBytes(path, Png.Blank(Screen.width * scale, Screen.height * scale));
		}
	}
}
