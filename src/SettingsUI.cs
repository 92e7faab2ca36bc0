/*
 * Mirrors preferences held by GameManager into toggles, a scrollbar and labels when the screen
 * starts, then writes each change straight back through GameManager as the player edits it. Sound,
 * guide dots, controls help, focus and slow motion map one to one onto getters and setters. The 3D
 * viewing mode is stored as an integer from 0 to 4 and is translated to and from five toggles.
 * Graphics quality is stored as a HardwareDetect index and is translated to and from four toggles,
 * with a restart notice shown when it changes. Escape pops the screen, and Restore Purchases opens
 * an item preview screen.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/SettingsUI")]
public class SettingsUI : BaseUI {

	public GameObject restoreText;
	public GameObject restoreButton;
	public Toggle soundOnOffToggle;
	/// <summary>
	/// Holds the value read in Start; OnSoundOnOff saves soundOnOffToggle.isOn rather than this
	/// field.
	/// </summary>
	bool soundOnOff;
    
	public Text slowMotionText;
	public Scrollbar slowMotionBar;

	// 3D icons
	public Toggle wiggleToggle;
	public GameObject wiggleText;
	bool wiggleMode;
	public Toggle crossEyeToggle;
	public GameObject crossEyeText;
	bool crossEyeMode;
	public Toggle parallelEyeToggle;
	public GameObject parallelEyeText;
	bool parallelEyeMode;
	public Toggle sbsToggle;
	public GameObject sbsText;
	bool sbsMode;
	public Toggle vrToggle;
	public GameObject vrText;
	bool vrMode;

	public Toggle guideDotsToggle;
	public GameObject guideDotsText;
	bool guideDots3d;

	// graphics
	public GameObject graphicsPanel;
	public Toggle graphicsUltraToggle;
	bool graphicsUltra;
	public Toggle graphicsHighToggle;
	bool graphicsHigh;
	public Toggle graphicsMediumToggle;
	bool graphicsMedium;
	public Toggle graphicsLowToggle;
	bool graphicsLow;
	int currentIndex;

	public Text graphicsRestartText;
	bool showGraphicsRestart;

	// hud	
	public Toggle showControlsHelpToggle;
	bool showControlsHelp;
	public Toggle focusOnSelectedToggle;
	bool focusOnSelected;

	protected void Start() {
        soundOnOff = GameManager.GetInstance().GetSoundOn();
        soundOnOffToggle.isOn = soundOnOff;
		
		guideDots3d = GameManager.GetInstance().GetGuideDots3D();
        guideDotsToggle.isOn = guideDots3d;
	
		showControlsHelp = GameManager.GetInstance().GetShowCameraLookHelp();
        showControlsHelpToggle.isOn = showControlsHelp;
		
		focusOnSelected = GameManager.GetInstance().GetFocusOnSelected();
        focusOnSelectedToggle.isOn = focusOnSelected;
		
		// The setting is a fraction shown as a percentage, so 0.25 becomes RoundToInt(25.0) = 25
		// and is shown as "25 %", while the bar takes the raw fraction.
		slowMotionText.text = Mathf.RoundToInt(GameManager.GetInstance().GetSlowMotion() * 100.0f) + " %";
        slowMotionBar.value = GameManager.GetInstance().GetSlowMotion();
		
		Convert3DViewingModeToBool();
		
		// Also sets currentIndex, the saved level, which ConvertGraphicsQualityToInt reads anew and
		// compares against to decide whether a restart notice is needed.
		ConvertGraphicsQualityToBool();
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			// PopGUI comes from BaseUI and runs when Escape is released, not when it is pressed.
			PopGUI();
		}
	}
	
	public void OnSoundOnOff() {
        // The setting is saved before the lookup, so it is kept even when no root object named
        // MusicPlayer exists and only a warning is printed.
        GameManager.GetInstance().SetSoundOn(soundOnOffToggle.isOn);
        GameObject mpObj = GameObject.Find("/MusicPlayer");
        if (!mpObj) {
            print("Warning: MusicPlayer not found");
            return;
        }
        // RefreshState is what makes the new sound setting take effect in the running music
        // player.
        MusicPlayer mpScript = mpObj.GetComponent<MusicPlayer>();
        mpScript.RefreshState();
    }
	
	public void OnGuideDots3D() {
        GameManager.GetInstance().SetGuideDots3D(guideDotsToggle.isOn);
    }
	
	public void OnShowCameraLookHelp() {
        GameManager.GetInstance().SetShowCameraLookHelp(showControlsHelpToggle.isOn);
    }
	
	public void OnFocusOnSelected() {
        GameManager.GetInstance().SetFocusOnSelected(focusOnSelectedToggle.isOn);
    }
	
	public void OnSlowMotion(float scale) {
        // The scale comes from the scrollbar: 0.5 gives "50 %", the bar is set to the same value,
        // and the fraction is saved.
        slowMotionText.text = Mathf.RoundToInt(scale * 100.0f) + " %";
        slowMotionBar.value = scale;
        GameManager.GetInstance().SetSlowMotion(scale);
    }
	
	/// <summary>
	/// All four graphics handlers do the same thing, because ConvertGraphicsQualityToInt reads
	/// every toggle's current state rather than which one fired.
	/// </summary>
	public void OnGraphicsUltra() {
		ConvertGraphicsQualityToInt();
	}
	public void OnGraphicsHigh() {
		ConvertGraphicsQualityToInt();
	}
	public void OnGraphicsMedium() {
		ConvertGraphicsQualityToInt();
	}
	public void OnGraphicsLow() {
		ConvertGraphicsQualityToInt();
	}
	
	public void OnWiggleToggle() {
		// Each 3D-mode handler first saves whichever toggle is on, then shows only the clicked
		// mode's description text and hides the others, including the guide-dots text.
		Convert3DViewingModeToInt();
		
		wiggleText.SetActive(true);
		crossEyeText.SetActive(false);
		parallelEyeText.SetActive(false);
		sbsText.SetActive(false);
		vrText.SetActive(false);
		guideDotsText.SetActive(false);
	}
	
	public void OnCrossEyeToggle() {
		Convert3DViewingModeToInt();
		
		wiggleText.SetActive(false);
		crossEyeText.SetActive(true);
		parallelEyeText.SetActive(false);
		sbsText.SetActive(false);
		vrText.SetActive(false);
		guideDotsText.SetActive(false);
	}
	
	public void OnParallelEyeToggle() {
		Convert3DViewingModeToInt();
		
		wiggleText.SetActive(false);
		crossEyeText.SetActive(false);
		parallelEyeText.SetActive(true);
		sbsText.SetActive(false);
		vrText.SetActive(false);
		guideDotsText.SetActive(false);
	}
	
	public void OnSBSToggle() {
		Convert3DViewingModeToInt();
	
		wiggleText.SetActive(false);
		crossEyeText.SetActive(false);
		parallelEyeText.SetActive(false);
		sbsText.SetActive(true);
		vrText.SetActive(false);
		guideDotsText.SetActive(false);
	}
	
	public void OnVRToggle() {
		Convert3DViewingModeToInt();
		
		wiggleText.SetActive(false);
		crossEyeText.SetActive(false);
		parallelEyeText.SetActive(false);
		sbsText.SetActive(false);
		vrText.SetActive(true);
		guideDotsText.SetActive(false);
	}
	
	public void OnRestorePurchases() {
		// A fixed title and product id with an empty image array open the preview screen for
		// restoring purchases.
		string itemTitle = "Restore";
		string productId = "RestorePurchases";
		ItemPackImage[] previewImages = new ItemPackImage[0];
		SwitchToPreview(itemTitle, productId, previewImages);
	}
    
	protected void SwitchToPreview( string itemTitle, string productId, ItemPackImage[] previewImages  ) {
		// The itemPreview prefab comes from BaseUI; the new instance gets the product data and
		// this screen as previousGui, is handed to PushGUI, and is then destroyed here.
		GameObject previewGUI = Instantiate( itemPreview, Vector3.zero, Quaternion.identity ) as GameObject;
		ItemPreview previewGUIScript = previewGUI.GetComponent<ItemPreview>();
		previewGUIScript.productId = productId;
		previewGUIScript.itemTitle = itemTitle;
		previewGUIScript.itemImages = previewImages;
		previewGUIScript.previousGui = this.gameObject;
		previewGUIScript.PushGUI( this.gameObject, previewGUI );
		Destroy( previewGUI );
	}	

	void Convert3DViewingModeToBool() {
		// Stored modes map to 0 wiggle, 1 cross-eye, 2 parallel, 3 side-by-side and 4 VR; any
		// other value leaves every toggle as it was.
		switch(GameManager.GetInstance().GetViewingMode3D()) {
			case 0:
				wiggleToggle.isOn = true;
				break;
			case 1:
				crossEyeToggle.isOn = true;
				break;
			case 2:
				parallelEyeToggle.isOn = true;
				break;
			case 3:
				sbsToggle.isOn = true;
				break;
			case 4:
				vrToggle.isOn = true;
				break;
		}
	}
	
	void Convert3DViewingModeToInt() {
		// The toggles are checked in a fixed order and each one that is on saves its mode, so if
		// cross-eye and VR were both on, 4 would be saved last and would stick.
		if(wiggleToggle.isOn) {
			print("gm set wiggle");
			GameManager.GetInstance().SetViewingMode3D(0);
		}
		if(crossEyeToggle.isOn) {
			print("gm set cross");
			GameManager.GetInstance().SetViewingMode3D(1);
		}
		if(parallelEyeToggle.isOn) {
			print("gm set parallel");
			GameManager.GetInstance().SetViewingMode3D(2);
		}
		if(sbsToggle.isOn) {
			print("gm set sbs");
			GameManager.GetInstance().SetViewingMode3D(3);
		}
		if(vrToggle.isOn) {
			print("gm set vr");
			GameManager.GetInstance().SetViewingMode3D(4);
		}
	}
	
	void ConvertGraphicsQualityToBool() {
		// The else-if chain matches the saved index against HardwareDetect's four constants; an
		// index that matches none of them leaves all four toggles unchanged.
		currentIndex = GameManager.GetInstance().GetGraphicsQuality();
		if(currentIndex == HardwareDetect.SimpleIndex) {
			graphicsLowToggle.isOn = true;
		} else if(currentIndex == HardwareDetect.GoodIndex) {
			graphicsMediumToggle.isOn = true;
		} else if(currentIndex == HardwareDetect.BeautifulIndex) {
			graphicsHighToggle.isOn = true;
		} else if(currentIndex == HardwareDetect.FantasticIndex) {
			graphicsUltraToggle.isOn = true;
		}
	}
	
	/// <summary>
	/// Saves a level and shows the restart notice only when the chosen toggle's HardwareDetect
	/// index differs from the level saved now, so picking the saved level again does nothing.
	/// </summary>
	void ConvertGraphicsQualityToInt() {
		currentIndex = GameManager.GetInstance().GetGraphicsQuality();
		// For example, if Good is saved and the medium toggle is on, nothing is written; if the
		// low toggle is on, SimpleIndex is saved and the notice appears.
		if(graphicsLowToggle.isOn && currentIndex != HardwareDetect.SimpleIndex) {
			GameManager.GetInstance().SetGraphicsQuality(HardwareDetect.SimpleIndex);
			// Once shown, the restart notice stays visible, because nothing in this class
			// deactivates it.
			graphicsRestartText.gameObject.SetActive( true );
		}
		if(graphicsMediumToggle.isOn && currentIndex != HardwareDetect.GoodIndex) {
			GameManager.GetInstance().SetGraphicsQuality(HardwareDetect.GoodIndex);
			graphicsRestartText.gameObject.SetActive( true );
		}
		if(graphicsHighToggle.isOn && currentIndex != HardwareDetect.BeautifulIndex) {
			GameManager.GetInstance().SetGraphicsQuality(HardwareDetect.BeautifulIndex);
			graphicsRestartText.gameObject.SetActive( true );
		}
		if(graphicsUltraToggle.isOn && currentIndex != HardwareDetect.FantasticIndex) {
			GameManager.GetInstance().SetGraphicsQuality(HardwareDetect.FantasticIndex);
			graphicsRestartText.gameObject.SetActive( true );
		}
	}
    
}
