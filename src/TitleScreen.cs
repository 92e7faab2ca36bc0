/*
 * Draws a full-screen splash image chosen to fit the current resolution, with a row of four icon
 * buttons that switch to other screens. Pressing Escape quits the app. Start builds the list of
 * known image sizes. OnGUI reloads the splash whenever the screen width differs from the width the
 * last image was chosen for.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("GUI/TitleScreen")]
public class TitleScreen : BaseGUI
{
    Texture2D splashImage;	
	int screenWidth;
	/// <summary>
	/// Start fills this with eight entries, each landscape size followed by its portrait inverse.
	/// </summary>
	List<SplashImageInfo> splashImageInfos = new List<SplashImageInfo>();
	
    private class SplashImageInfo
    {
        public SplashImageInfo(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }

        public float Aspect
        {
            get { return (float)Width / (float)Height; }
        }

		public string Filename
		{
			// The resource name for 1920x1200 is Title1920x1200.
			get { return "Title" + Width + "x" + Height; }
		}
		
		public SplashImageInfo Invert
		{
			get 
			{
				// Swaps the sides, so 2560x1440 becomes 1440x2560 for portrait screens.
				return new SplashImageInfo(Height, Width);	
			}
		}
    }
	
	void Start()
	{
		// This local array shadows the field, which is why the loop writes through this.
		var splashImageInfos = new[]
		{
            new SplashImageInfo(1920, 1200),
            new SplashImageInfo(1920, 1280),
			new SplashImageInfo(2048, 1536),
			new SplashImageInfo(2560, 1440),
		};
		
		foreach (var splashImageInfo in splashImageInfos)
		{
			this.splashImageInfos.Add(splashImageInfo);
			this.splashImageInfos.Add(splashImageInfo.Invert);
		}
	}
	
	void LoadSplash()
	{
		screenWidth = Screen.width;
		foreach (var splashImageInfo in splashImageInfos)
		{
			// An exact pixel match is used first, so the aspect search below never runs for it.
			if (splashImageInfo.Width == Screen.width && splashImageInfo.Height == Screen.height)
			{
				splashImage = Resources.Load(splashImageInfo.Filename) as Texture2D;
				print("Splash image: " + splashImageInfo.Filename);
				return;
			}
		}
		
		float screenAspect = (float)Screen.width / (float)Screen.height;
		print("Screen aspect: " + screenAspect);
		
		// Seeded with the widest size in the screen's orientation; a square screen has aspect 1
		// and so counts as landscape.
		SplashImageInfo bestMatch = (screenAspect < 1f) ? new SplashImageInfo(1440, 2560) : new SplashImageInfo(2560, 1440);
		float bestDiff = Mathf.Abs(bestMatch.Aspect - screenAspect);
		foreach (var splashImageInfo in splashImageInfos)
		{
			// Using <= lets entries later in the list win ties. Example: a 1280x800 screen has
			// aspect 1.6, which equals 1920x1200 with a difference of 0, beating the seed's
			// difference of about 0.178.
			if (Mathf.Abs(splashImageInfo.Aspect - screenAspect) <= bestDiff)			
			{
				bestDiff = Mathf.Abs(splashImageInfo.Aspect - screenAspect);
				bestMatch = splashImageInfo;	
			}
		}		
		
		splashImage = Resources.Load(bestMatch.Filename) as Texture2D;
		print("Splash image: " + bestMatch.Filename);
	}
	
    protected void OnGUI()
    {
        GUI.skin = guiSkin;
        AutoScaleResolution();

        GUIStyle style = GUI.skin.GetStyle("SplashScreen");
		// screenWidth starts at 0, so the first frame loads a splash. A rotation changes the width
		// and reloads it, but a change in height alone does not.
		if (screenWidth != Screen.width)
		{
			LoadSplash();
		}
        style.normal.background = splashImage;
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height), style);
        GUILayout.EndArea();

        // The button bar is 40 scaled units tall and sits 20 units above the bottom edge.
        GUILayout.BeginArea(new Rect(0, Screen.height - 60f * scale, Screen.width, 40f * scale));
        GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
        if (GUILayout.Button(GetIcon(0), GUILayout.Width(40f * scale), GUILayout.Height(40f * scale))) { SwitchGUI(mainMenu); }
        GUILayout.Space(10f * scale);
        if (GUILayout.Button(GetIcon(1), GUILayout.Width(40f * scale), GUILayout.Height(40f * scale))) { SwitchGUI(settingsScreen); }
        GUILayout.Space(10f * scale);
        if (GUILayout.Button(GetIcon(2), GUILayout.Width(40f * scale), GUILayout.Height(40f * scale))) { SwitchGUI(helpScreen); }
		GUILayout.Space(10f * scale);
        if (GUILayout.Button(GetIcon(3), GUILayout.Width(40f * scale), GUILayout.Height(40f * scale))) { SwitchGUI(aboutScreen); }
		GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
