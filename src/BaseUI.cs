using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

// BaseGUI for the UnityEngine.UI screens, which are live objects switched on and off.
[AddComponentMenu("UI/BaseUI")]
public class BaseUI : BaseGUI
{
	public GameObject loadingScreen;

	// Starts the load at once, so loadProgress is there from the loading screen's first frame. A
	// screen without a level name (WeaponUI's own loading screen) loads nothing.
	protected new void LoadLevel()
	{
		if (!string.IsNullOrEmpty(loadingLevel))
		{
			loadProgress = SceneManager.LoadSceneAsync(loadingLevel);
		}
	}

	// PushGUI for a screen that is already live: hides oldGui, shows newGui, and newGui's screen
	// keeps oldGui to go back to.
	public void PushActiveGUI(GameObject oldGui, GameObject newGui)
	{
		if (oldGui)
		{
			newGui.GetComponent<BaseUI>().previousGui = oldGui;
			oldGui.SetActive(false);
		}
		newGui.SetActive(true);
	}

	// Sent by SwitchGUI (the OnGUI title opening its settings), which destroys the screen it leaves: back
	// (PopGUI) then shows a new title, as the OnGUI screens' backs do.
	protected void InitGUI()
	{
		previousGui = (GameObject)Instantiate(titleScreen);
		previousGui.SetActive(false);
	}

	// Back to the screen kept by PushActiveGUI; without one this screen stays.
	protected void PopActiveGUI()
	{
		if (previousGui)
		{
			gameObject.SetActive(false);
			previousGui.SetActive(true);
			previousGui = null;
		}
	}

	protected IEnumerator SetInactiveNextFrame(GameObject[] objects)
	{
		yield return null;
		foreach (GameObject go in objects)
		{
			if (go)
			{
				go.SetActive(false);
			}
		}
	}

	protected IEnumerator SetActiveNextFrame(GameObject[] objects)
	{
		yield return null;
		foreach (GameObject go in objects)
		{
			if (go)
			{
				go.SetActive(true);
			}
		}
	}
}
