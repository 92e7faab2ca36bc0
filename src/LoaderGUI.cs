/*
 * Shows a loading screen until the game's data files are present, then hands over to the title
 * screen. Each time the app gains focus outside the editor, it asks GooglePlayDownloader for the
 * expansion storage path and the main OBB path. If the OBB is missing, it starts a download and
 * calls CheckOBB once a second until the path appears. OnGUI shows a status message on a black
 * backdrop until both paths are known, then turns on the title screen and music and destroys this
 * object; in the editor the title loads at once.
 */
using UnityEngine;

[AddComponentMenu("GUI/LoaderGUI")]
public class LoaderGUI : BaseGUI
{
	string mainOBBPath;
	string expOBBPath;
	public GameObject musicPlayer;
	
	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			if (!Application.isEditor)
			{
				GooglePlayDownloader.Init(ProductId.INITPARAMS[0]);
				expOBBPath = GooglePlayDownloader.GetExpansionFilePath();			
				if (!string.IsNullOrEmpty(expOBBPath))
				{
					mainOBBPath = GooglePlayDownloader.GetMainOBBPath(expOBBPath);
				}
				// mainOBBPath also stays empty when expOBBPath is empty, so a download is started
				// in that case too.
				if (string.IsNullOrEmpty(mainOBBPath))
				{
					print("Fetching OBB");
					GooglePlayDownloader.FetchOBB();	
					// Cancelling first keeps repeated focus gains from stacking several one-second
					// polling loops.
					CancelInvoke();
					InvokeRepeating("CheckOBB", 1, 1);
				}
			}
			else
			{
				LoadMainTitle();
			}
		}
	}
	
	public void CheckOBB()
	{	
		// While the expansion path is empty, polling keeps running without ever finding the file.
		if (!string.IsNullOrEmpty(expOBBPath))
		{
			mainOBBPath = GooglePlayDownloader.GetMainOBBPath(expOBBPath);
			if (!string.IsNullOrEmpty(mainOBBPath))
			{
				print("OBB downloaded");
				CancelInvoke();
			}
		}
	}
	
	void LoadMainTitle()
	{
		titleScreen.SetActive(true);
		musicPlayer.SetActive(true);
		CancelInvoke();
		
		// Destroying the loader stops both its polling and its OnGUI drawing.
		Destroy(gameObject);
	}
	
	protected void OnGUI()
	{
		// Destroy takes effect at the end of the frame, so this return keeps OnGUI from drawing
		// over the title screen in between.
		if (titleScreen.activeSelf) { return; }
		
        GUI.skin = guiSkin;
		AutoScaleResolution();
		
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height), GUI.skin.GetStyle("BlackBackdrop"));
		{
			string errorStr = string.Empty;
			if (string.IsNullOrEmpty(expOBBPath))
			{
				errorStr = "Error: External storage not available!";
			}
			else if (string.IsNullOrEmpty(mainOBBPath))
			{
				errorStr = "Downloading data files, please wait...";
			}
			
			if (!string.IsNullOrEmpty(errorStr))
			{
				GUILayout.BeginVertical();
				{
					GUILayout.FlexibleSpace();
					GUILayout.Label(errorStr);
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndVertical();
			}
			else
			{		
				// OnGUI, not the focus handler, is what switches to the title once the download
				// finishes on a device.
				print("OBB available, starting main title");
				LoadMainTitle();	
			}
		}
		GUILayout.EndArea();
	}	
}
