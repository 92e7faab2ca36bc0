// Stand-in for the device's photo-album helper: the image is copied into the folder "album" under the host's data folder.
using System.IO;
using UnityEngine;

public static class PhotoAlbumUtils
{
	public static void SaveImageToPhotoAlbum(string fileName)
	{
		string album = Path.Combine(Host.DataFolder, "album");
		Directory.CreateDirectory(album);
		string target = Path.Combine(album, Directory.GetFiles(album).Length + "-" + fileName);
		File.Copy(Path.Combine(Application.temporaryCachePath, fileName), target);
		Debug.Log("Photo album: saved " + target);
	}
}
