using UnityEngine;

[AddComponentMenu("UI/MainMenuUI")]
public class MainMenuUI : BaseUI
{
	/// <summary>
	/// Set on Start; LevelUI reads it to return to this menu.
	/// </summary>
	public static GameObject Instance = null;

	protected void Start ()
	{
		Instance = gameObject;
		DontDestroyOnLoad(this);
	}
	
	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			OnBackButton();
		}
	}


	public void OnBackButton()
	{
		// Back pops the active GUI from the stack.
		PopActiveGUI();
	}

	// A level's button: the music pauses and a loading screen for that level opens over the menu.
	public void OnLevelButton(string levelName)
	{
		PauseMusic();
		GameObject loading = (GameObject)Instantiate(loadingScreen);
		loading.GetComponent<LoadingUI>().SetLoadingLevel(levelName);
		PushActiveGUI(gameObject, loading);
	}
}
