/*
 * Holds back the title screen until Android expansion data is present. On gaining focus it looks
 * up the expansion and main OBB paths, and when the main file is missing it starts a download and
 * polls every second. Update shows a status line until both paths exist, then opens the title and
 * removes the loader. In the editor the title opens at once.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/LoaderUI")]
public class LoaderUI: BaseUI
{
	private string mainOBBPath;
	private string expOBBPath;
	public GameObject musicPlayer;
	
	public GameObject statusText;
	
	private void OnApplicationFocus (bool hasFocus)
	{
		if (hasFocus)
		{
			if (!Application.isEditor)
			{
				// Check if data is already downloaded or needs to be downloaded
				GooglePlayDownloader.Init(ProductId.INITPARAMS[0]);
				expOBBPath = GooglePlayDownloader.GetExpansionFilePath();
				if (!string.IsNullOrEmpty(expOBBPath))
				{
					mainOBBPath = GooglePlayDownloader.GetMainOBBPath(expOBBPath);
				}
				
				if (string.IsNullOrEmpty(mainOBBPath))
				{
					print ("Fetching OBB");
					GooglePlayDownloader.FetchOBB();
					
					// Cancelling first keeps repeated focus gains from stacking extra polls.
					CancelInvoke();
					InvokeRepeating("CheckOBB",1.0f, 1.0f);
				}
			}
			else
			{
				// In editor, exit out immediately
				LoadMainTitle();
			}
		}
	}
	
	private void Start()
	{
	}
	
	public void CheckOBB()
	{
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
	
	private void LoadMainTitle() 
	{
		if (titleScreen) { titleScreen.SetActive(true); }
		musicPlayer.SetActive(true);
		CancelInvoke();
		Destroy(gameObject);
	}
		
	// Update is called once per frame
	protected void Update ()
	{
		if (titleScreen && titleScreen.activeSelf) { return; }
		
		string status = string.Empty; 
		if (string.IsNullOrEmpty(expOBBPath))
		{
			// Without an expansion path the main path is never looked up, so this error stays on
			// screen.
			status = "Error: External storage not available!";
		}
		else if (string.IsNullOrEmpty(mainOBBPath))
		{
			status = "Downloading data files, please wait...";
		}
		
		if (!string.IsNullOrEmpty(status))
		{
			statusText.GetComponent<Text>().text = status;
		}
		else 
		{
			print("OBB available, starting main title");
			LoadMainTitle();
		}
	}
}
