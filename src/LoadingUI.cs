/*
 * Start calls LoadLevel for the scene named through SetLoadingLevel. The bar shows SetProgress's
 * value when useOwnProgress is on, otherwise 0.9 times the load's own progress.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/LoadingUI")]
public class LoadingUI: BaseUI
{
	public Image progressBar;
	public bool useOwnProgress;
	public float progress;


	public void SetLoadingLevel(string levelName)
	{
		loadingLevel = levelName;
	}
	
	public void SetProgress(float progress)
	{
		this.progress = progress;
	}
	
	private void Start()
	{
		LoadLevel();
	}
	
	private void Update()
	{
		if (progressBar)
		{
			progressBar.fillAmount = useOwnProgress ? progress : 0.9f * loadProgress.progress;
		}
	}
}
