/*
 * Shows a splash texture chosen to fit the current screen and routes the title screen's play,
 * settings and exit buttons. Start builds the list of known sizes, each with its portrait inverse,
 * and caches the Splash child. Update reloads the splash whenever Screen.width differs from the
 * width cached at the last load. Because screenWidth starts at 0, the first Update with a nonzero
 * width does the first load. LoadSplash prefers an exact width-and-height match and otherwise
 * takes the closest aspect ratio, loading from Resources by a name built from the size.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("UI/TitleUI")]
public class TitleUI : BaseUI
{
    public GameObject exitButton;

    // Private.
    private GameObject splash;
    private Texture2D splashImage;
    private int screenWidth;

    // Lists available splash image sizes and their filenames.
    private class SplashImageInfo {
        public SplashImageInfo(int width, int height) {
            Width = width;
            Height = height;
        }

        public int Width {get; set;}
        public int Height {get; set;}

        public float Aspect {
            get {
                // Width over height as a float, so 2560x1440 gives about 1.78 and its inverse
                // about 0.56.
                return (float)Width / (float)Height;
            }
        }

        public string Filename {
            get {
                // Builds the Resources path from the size, so 1920x1200 becomes "Title1920x1200".
                return "Title"+Width+"x"+Height;
            }
        }

        public SplashImageInfo Invert {
            get {
                // Swaps the two sides, so 1920x1200 becomes 1200x1920, the portrait counterpart.
                return new SplashImageInfo(Height, Width);
            }
        }
    }
    private List<SplashImageInfo> splashImageInfos = new List<SplashImageInfo>();

    // Create the list of file info, with our assumption they were inverted.
    void Start() {
        SplashImageInfo[] knownInfos = new SplashImageInfo[] {
            new SplashImageInfo(1920, 1200),
            new SplashImageInfo(1920, 1280),
            new SplashImageInfo(2436, 1125),
            new SplashImageInfo(2560, 1440),
            new SplashImageInfo(2732, 2048),
        };

        foreach(SplashImageInfo info in knownInfos) {
            // Each known size is added with its inverse, giving ten entries that cover landscape
            // and portrait.
            splashImageInfos.Add(info);
            splashImageInfos.Add(info.Invert);
        }

        // Find and cache splash.
        splash = transform.Find("Splash").gameObject;

        // Don't destroy this when the app gets orientation changes.
        DontDestroyOnLoad(this);
    }

	protected void OnGUI() {
		// OnGUI can run several times per frame, once for each GUI event, so this call is made at
		// that rate.
		StylusTracker.UpdateTapCount(1.0f);
	}

    // Load the splash.
    private void LoadSplash() {
        // Caching the width first stops Update from reloading until the width changes again; a
        // height change alone does not trigger a reload.
        screenWidth = Screen.width;
        foreach(SplashImageInfo info in splashImageInfos) {
            if (info.Width == Screen.width &&
                    info.Height == Screen.height) {

                // Load and break.
                splashImage = Resources.Load(info.Filename) as Texture2D;
                print("Splash image: "+info.Filename);
                return;
            }
        }

        // Wasn't found. Find the best fit by aspect ratio.
        float screenAspect = (float)Screen.width / (float)Screen.height;
        print("Screen aspect: "+screenAspect);
        // The search starts from a 16:9 size in the screen's orientation, and because the loop
        // uses <=, a later entry with an equal difference replaces an earlier one.
        SplashImageInfo bestMatch = 
            screenAspect < 1.0f ? 
            new SplashImageInfo(1440, 2560) : 
            new SplashImageInfo(2560, 1440);
        float bestDiff = Mathf.Abs(bestMatch.Aspect - screenAspect);
        foreach(SplashImageInfo info in splashImageInfos) {
            // For example, a 1280x800 screen has aspect 1.6, which 1920x1200 matches exactly with
            // a difference of 0.
            if (Mathf.Abs(info.Aspect - screenAspect) <= bestDiff) {
                bestDiff = Mathf.Abs(info.Aspect - screenAspect);
                bestMatch = info;
            }
        }

        splashImage = Resources.Load(bestMatch.Filename) as Texture2D;
        print("Splash image: "+bestMatch.Filename);
    }

	public void OnPlay() {
		PushActiveGUI(gameObject, mainMenu);
	}

	public void OnSettings() {
		// A new settings screen is instantiated on each visit, while play reuses the existing
		// mainMenu object.
		PushActiveGUI(gameObject, (GameObject)Instantiate(settingsScreen));
	}

	public void OnExit() {
		if (Application.isEditor) {
			// Inside the editor the button calls ResetAllStats instead of quitting.
			AchievementManager.Instance.ResetAllStats();
		} else {
			Application.Quit();
		}
	}
	
	protected void Update() {
        // Load splash when needed.
        if (screenWidth != Screen.width) {
            LoadSplash();
            splash.GetComponent<RawImage>().texture = splashImage;
        }

		if (Input.GetKeyUp(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
