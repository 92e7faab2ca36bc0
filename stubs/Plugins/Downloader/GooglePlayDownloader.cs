// Stand-in for the expansion-file downloader plugin: it finds a main expansion file that is present in the
// expansion folder under the host's data folder; a download it is asked for is never fulfilled. Where that folder
// can't be made, the path is empty, as on a device without storage.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static void Init(string publicKey) { }

	public static string GetExpansionFilePath()
	{
		string path = Path.Combine(Host.DataFolder, "obb");
		try
		{
			Directory.CreateDirectory(path);
		}
		catch (IOException)
		{
			return "";
		}
		catch (System.UnauthorizedAccessException)
		{
			return "";
		}
		return path;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		string[] found = Directory.Exists(expansionFilePath) ? Directory.GetFiles(expansionFilePath, "main.*.obb") : new string[0];
		return found.Length > 0 ? found[0] : null;
	}

	public static void FetchOBB() { Debug.Log("Expansion file download requested"); }
}
