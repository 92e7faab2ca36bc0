// Stand-in for the Unity engine's API (Unity is not on this machine): Application; this is a player, never the editor.
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Application
	{
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { return Folder("data"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static bool isQuitting { get; internal set; }

		static string Folder(string name)
		{
			string path = Path.Combine(Host.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static void OpenURL(string url) { Host.WriteLog("OpenURL: " + url); }

		public static void Quit()
		{
			if (isQuitting)
				return;
			isQuitting = true;
			PlayerLoop.CallAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
	}
}
