/*
 * Runs the in-level heads-up display: time, score and parts counters, a slide-out button menu, a
 * camera-look pad, a bomb time slider, and the completion, screenshot and exit dialogs. Update
 * watches the part count from GameManager and, once it reaches zero, waits completionDelay seconds
 * before showing the completion dialog. OnGUI draws at most one modal dialog per pass, or the
 * normal HUD when no dialog or level load is active. While drawing, it collects the screen
 * rectangles it uses and hands them to sub GUIs and to MouseOrbit, so camera input ignores touches
 * on the GUI. Dialog flags closed from inside OnGUI are usually changed one frame later through
 * SetBoolField.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

[AddComponentMenu("GUI/LevelGUI")]

public class LevelGUI : BaseGUI
{
	/// <summary>
	/// Latched true the first time the part count reaches zero; it is cleared only by the restart
	/// buttons.
	/// </summary>
	private bool	isComplete;
	/// <summary>
	/// Seconds between the part count reaching zero and the completion dialog. Bomb raises it to
	/// bombDuration + 0.1 so the dialog waits until the slow-motion slider has ended.
	/// </summary>
	private float	completionDelay = 3;
	private float	completionTime;
	
	/// <summary>
	/// True when GameManager reports the level completed or the bomb unlock product is purchased;
	/// set only by RefreshPurchaseState.
	/// </summary>
	public bool hasBeenCompleted;
	
	private	bool		showCompletionDialog;
	public	int			level;
	public string		levelName;
	
	private string caption = string.Empty;
	private	Rect		captionRect = new Rect(0,0,0,0);
	
	private bool		showScreenshotDialog;
	private bool		showBuyBombDialog;
	
	public MouseOrbit		mouseOrbit;
	
	/// <summary>
	/// Unscaled pixel height of the slide-out button menu, animated between 0 and 300 by Update and
	/// multiplied by scale when drawn.
	/// </summary>
	private int buttonMenuHeight;
	private bool buttonMenuOpening;
	
	private	bool		showTimeSlider;
	public float		bombDuration = 5;
	private	float		timeSliderTimer;
	/// <summary>
	/// Drag state of the time slider thumb: 1 while a finger or stylus holds it, 0 otherwise; kept
	/// across OnGUI calls so a drag can leave the thumb and continue.
	/// </summary>
	private	int			timeSliderState;
	public Vector3 bombPosition;
	public ItemPackImage[] bombImages;
	private bool showCameraLook = true;
	private float cameraLookScale = 1;
	/// <summary>
	/// Bombs reported through OnBombPlaced and not yet detonated; the last entry is the most recent
	/// one, which OnBombRemoved takes off.
	/// </summary>
	List<GameObject> activeBombs = new List<GameObject>(); 

	public AudioClip	cameraSound;
	public AudioClip	completeSound;
	
	/// <summary>
	/// Passed to Application.CaptureScreenshot as an integer supersize factor.
	/// </summary>
	private float		screenShotScale = 1;
	private Texture2D	screenshotTexture;
	
	private	bool		isCameraLookHelpShowing;
	private bool		showProgressSpinner;
	
	private bool showExitConfirmation;

	private TouchScreenKeyboard keyboard;
	
	private PurchaseManager purchaseManager;
	public GameObject adAdapter;
	
	/// <summary>
	/// Starts the level in GameManager, then looks up the root PurchaseManager object. If it is
	/// absent, the method returns early and purchaseManager stays null, so purchase checks are
	/// skipped and the ad bar height stays 0.
	/// </summary>
	protected void Start()
	{
		print("Load level " + level);
		GameManager.GetInstance().OnLoadLevel( level );
		
		GameObject go = GameObject.Find("/PurchaseManager");
		if (!go)
		{
			print("Warning: PurchaseManager not found");
			return;
		}
		
		purchaseManager = go.GetComponent<PurchaseManager>();
		
		// Needed here because OnEnable runs before Start, so the first OnEnable call finds
		// purchaseManager still unassigned and does nothing.
		RefreshPurchaseState();
	}
	
	/// <summary>
	/// Does nothing until purchaseManager is set. When ads are off, the ad adapter object is
	/// destroyed and its field is set to null, so this happens at most once.
	/// </summary>
	public void RefreshPurchaseState()
	{
		if (purchaseManager)
		{
			hasBeenCompleted = GameManager.GetInstance().HasLevelBeenCompleted() || purchaseManager.IsPurchased(ProductId.UNLOCKBOMB);
			
			if( !purchaseManager.ShowAds() && adAdapter )
			{
				Destroy(adAdapter);
				adAdapter = null;
			}
		}
	}
	
	protected void OnEnable()
	{
		// Clears input and both trackers so a touch still held from the previous screen is not
		// read as input on this one.
		Input.ResetInputAxes();
		TouchTracker.Reset();
		StylusTracker.Reset();	
	
		RefreshPurchaseState();
	
		// SendMessage with DontRequireReceiver lets sub GUIs that have no OnEnable method pass
		// without error.
		foreach (BaseGUI subGUI in subGUIs)
			subGUI.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
	}
	
	protected void Update()
	{
		TouchTracker.UpdateTapCount(scale);
		
		int partCount = GameManager.GetInstance().GetParts();
		// Only the first frame with zero parts sets the deadline, so later frames do not push
		// completionTime forward.
		if( partCount==0 )
		{
			if( !isComplete )
			{
				isComplete = true;
				completionTime = Time.time + completionDelay;
			}
		}
	
		if (isComplete && !showCompletionDialog && Time.time > completionTime)
		{
			// Hides any open on-screen keyboard and closes the screenshot dialog, so the
			// completion dialog is the only one the OnGUI chain shows.
			if (keyboard != null)
			{
				keyboard.active = false;
			}
		
			showScreenshotDialog = false;
			
			showCompletionDialog = true;
			
			// The sound plays on a temporary object positioned at this GUI and destroyed after the
			// clip's length, so it is not tied to this component's lifetime.
			GameObject go = new GameObject("Complete sound");
			AudioSource completeAudioSrc = (AudioSource)go.AddComponent(typeof(AudioSource));
			go.transform.position = transform.position;
			completeAudioSrc.playOnAwake = false;
			completeAudioSrc.loop = false;
			completeAudioSrc.clip = completeSound;
			completeAudioSrc.rolloffMode = AudioRolloffMode.Linear;
			completeAudioSrc.Play();
			Destroy(go, completeAudioSrc.clip.length);
		}
		
		// Dividing deltaTime by timeScale gives unscaled time, so the menu moves at 2000 units per
		// real second whatever the slider sets. For example, at 60 fps and timeScale 0.5,
		// deltaTime is about 0.0083; divided by 0.5 that is 0.0167, giving 33 per frame and about
		// 9 frames to reach 300. When timeScale is 0, each frame adds a full 2000, so the menu
		// snaps open or shut.
		if (buttonMenuHeight < 300 && buttonMenuOpening)
		{
			buttonMenuHeight += (int)(2000 * ((Time.timeScale == 0) ? 1 : Time.deltaTime / Time.timeScale));
			if (buttonMenuHeight > 300)
				buttonMenuHeight = 300;
		}
		else if (buttonMenuHeight > 0 && !buttonMenuOpening)
		{
			buttonMenuHeight -= (int)(2000 * ((Time.timeScale == 0) ? 1 : Time.deltaTime / Time.timeScale));
			if (buttonMenuHeight < 0)
				buttonMenuHeight = 0;
		}
		
		// The Escape key sets the shared back flag, which the active dialog or the HUD consumes
		// during OnGUI.
		if (Input.GetKeyUp(KeyCode.Escape) == true) backButtonPressed = true;
	}
	
	protected void OnGUI()
	{
		int score = GameManager.GetInstance().GetScore();
		string timeString = GameManager.GetInstance().GetTimeString();
		
		int parts = GameManager.GetInstance().GetParts();
		
		// deadZones collects GUI rectangles that MouseOrbit gets as GUI elements.
		// interactiveDeadZones collects rectangles passed as dead zones, used here for the slider
		// strip and the full-screen spinner.
		List<Rect> deadZones = new List<Rect>();
		List<Rect> interactiveDeadZones = new List<Rect>();

		bool clicked = false;
		GUI.skin = guiSkin;
		AutoScaleResolution();
		
		// On small screens the look pad is drawn at twice the GUI scale. At scale 1.5 this gives 3
		// and loads the "@3x" icons. At scale 3, the first pass caps the value at 4. On a screen
		// above 400 dpi the next pass sees 4 not equal to 6 and raises it to 6, capped at 8. Icons
		// reload only when the value changes.
		if (!HardwareDetect.IsLargeScreen())
		{
			if (scale < 4 && cameraLookScale != 2 * scale && cameraLookScale < 4)
			{
				cameraLookScale = 2 * scale;
				if (cameraLookScale > 4)
				{
					cameraLookScale = 4;
				}
				LoadCameraLookScaleIcon();
			}
			else if ( Screen.dpi != 0 && Screen.dpi > 400 && cameraLookScale != 2 * scale)
			{
				cameraLookScale = 2 * scale;
				if (cameraLookScale > 8)
				{
					cameraLookScale = 8;
				}
				LoadCameraLookScaleIcon();
			}
		}
		else if (cameraLookScale != scale)
		{
			cameraLookScale = scale;
		}
		
		StylusTracker.UpdateTapCount(scale);
		
		if (showCompletionDialog)
		{
			int hiScore = GameManager.GetInstance().GetHiScore();
			string bestTimeString = GameManager.GetInstance().GetBestTimeString();
			string endTimeString = GameManager.GetInstance().GetEndTimeString();
			
			Rect completionRect = new Rect(
				Screen.width / 2 - 160 * scale,
				Screen.height / 2 - 140 * scale,
				320 * scale,
				280 * scale);
			deadZones.Add(completionRect);
			
			GUILayout.BeginArea(completionRect, GUI.skin.GetStyle("DialogBackdrop"));
			GUILayout.BeginHorizontal();
			GUILayout.Space(20 * scale);
			GUILayout.BeginVertical();
			GUILayout.Space(10 * scale);
			GUILayout.Label("Demolished!",GetScaleStyle("MainTitle"));
			GUILayout.Space(10 * scale);
			GUILayout.BeginVertical(GUI.skin.GetStyle("box"));
			// Each line is drawn twice: first with the LabelShadow style, then, on Repaint only,
			// with the default style over the same rectangle. "New!" appears when the best value
			// equals this run's value.
			GUILayout.Label("Best Time: " + bestTimeString +  (bestTimeString==endTimeString ? "  New!" : string.Empty), GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
				GUI.Label(GUILayoutUtility.GetLastRect(), "Best Time: " + bestTimeString +  (bestTimeString==endTimeString ? "  New!" : string.Empty));
			GUILayout.Label("Time: " + endTimeString, GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
				GUI.Label(GUILayoutUtility.GetLastRect(), "Time: " + endTimeString);
			GUILayout.EndVertical();
			GUILayout.Space(5 * scale);
			GUILayout.BeginVertical(GUI.skin.GetStyle("box"));
			GUILayout.Label("High Score: " + hiScore + (score == hiScore ? "  New!" : string.Empty), GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
				GUI.Label(GUILayoutUtility.GetLastRect(), "High Score: " + hiScore + (score == hiScore ? "  New!" : string.Empty));
			GUILayout.Label("Score: " + score, GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
				GUI.Label(GUILayoutUtility.GetLastRect(), "Score: " + score);
			GUILayout.EndVertical();

			GUILayout.Space(5 * scale);
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				
				// Restart: resets time scale and completion state, then reloads the current scene
				// by name through LoadLevel.
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.RESTART), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(completionRect, ref clicked))
				{
					Time.timeScale = 1;
					showCompletionDialog = false;
					isComplete = false;
					loadingLevel = Application.loadedLevelName;
					LoadLevel();
				}
				
				GUILayout.Space(10 * scale);
				
				// The back key also leaves the completion dialog to the main menu. The level
				// objects are destroyed before the GUI switches.
				clicked = (GUILayout.Button((Texture)GetIcon((int)IconEnum.MENU), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale)) || backButtonPressed);
				if (ProcessButtonClick(completionRect, ref clicked))
				{
					Time.timeScale = 1;
					backButtonPressed = false;
					DestroyLevel();
					ResumeMusic();
					SwitchGUI(mainMenu);
				}
				
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			
			GUILayout.Space(20 * scale);
			GUILayout.EndHorizontal();
			GUILayout.Space(15 * scale);
			
			GUILayout.EndArea();		
		}
		else if (loadingLevel!=null)
		{
			// While a level load is in progress, only the loading dialog is drawn; loadProgress
			// may still be null, in which case progress shows as 0.
			DrawLoadingDialog(loadProgress == null ? 0f : loadProgress.progress);
		}
		else if (showScreenshotDialog && screenshotTexture != null)
		{
			caption = "Demolished " + levelName + " in Disassembly 3D for Android!";
			
			Rect screenshotRect = new Rect(
				Screen.width / 2 - 160 * scale,
				Screen.height / 2 - 145 * scale,
				320 * scale,
				290 * scale);
				
			deadZones.Add(screenshotRect);

			GUILayout.BeginArea(screenshotRect, GUI.skin.GetStyle("DialogBackdrop"));
			
			GUILayout.BeginVertical();
			GUILayout.Space(10 * scale);
			GUILayout.Label("Save Screenshot",GetScaleStyle("MainTitle"));
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();	
				GUILayout.FlexibleSpace();
				
				// Fits the screenshot into a 280 by 160 box (times scale) and keeps its aspect
				// ratio. For a 1280 by 720 capture at scale 1, the ratios are 0.219 and 0.222, so
				// the smaller one, 0.219, gives a 280 by 157.5 preview.
				float widthRatio = 280 * scale / screenshotTexture.width;
				float heightRatio = 160 * scale / screenshotTexture.height;
				float shotScale = Mathf.Min(widthRatio, heightRatio);
				GUILayout.Box(
					screenshotTexture, 
					GUILayout.Width(screenshotTexture.width * shotScale), 
					GUILayout.Height(screenshotTexture.height * shotScale)
					);

				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.SAVE), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(screenshotRect, ref clicked))
				{
					// Saving destroys the preview texture and closes the dialog in the same event.
					// Share keeps the dialog open and passes the cached PNG path.
					PhotoAlbumUtils.SaveImageToPhotoAlbum("Screenshot.png");
					
					Destroy(screenshotTexture);
					showScreenshotDialog = false;
				}
				
				GUILayout.Space(10 * scale);
				
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.SHARE), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(screenshotRect, ref clicked))
				{
					ShareAndroid.OpenAndroidShare(caption, Application.temporaryCachePath + "/Screenshot.png");
				}
				
				GUILayout.Space(10 * scale);
				
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.MENU), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(screenshotRect, ref clicked) || backButtonPressed)
				{
					backButtonPressed = false;
					Destroy(screenshotTexture);
					// The flag is cleared by a coroutine one frame later, so the Layout and
					// Repaint events of this frame still see the same set of controls.
					StartCoroutine(SetBoolField("showScreenshotDialog", false));
				}
				
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.Space(15 * scale);
			GUILayout.EndVertical();
			
			GUILayout.EndArea();		
		}
		else
		{
			// Two 20-pixel-high rows (times scale) across the top: time on the left and score on
			// the right, then parts on the right beneath them.
			GUILayout.BeginArea(new Rect(0,0,Screen.width,20 * scale));
			GUILayout.BeginHorizontal();
			GUILayout.Space(10 * scale);
			GUILayout.Label("Time: " + timeString, GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
			{
				GUI.Label(GUILayoutUtility.GetLastRect(), "Time: " + timeString);
			}
			GUILayout.FlexibleSpace();
			GUILayout.Label("Score: " + score, GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
			{
				GUI.Label(GUILayoutUtility.GetLastRect(), "Score: " + score);
			}
			GUILayout.Space(10 * scale);
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(0,20 * scale,Screen.width,20 * scale));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Parts: " + parts, GUI.skin.GetStyle("LabelShadow"));
			if (Event.current.type == EventType.Repaint)
			{
				GUI.Label(GUILayoutUtility.GetLastRect(), "Parts: " + parts);
			}
			GUILayout.Space(10 * scale);
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			// In the normal HUD the back key opens the exit confirmation rather than leaving
			// directly. The flag is consumed here, so the check below does not close the dialog in
			// the same pass.
			if (backButtonPressed == true && !showExitConfirmation )
			{
				backButtonPressed = false;
				StartCoroutine(SetBoolField("showExitConfirmation", true));
			}
			
			if (showExitConfirmation)
			{
				Rect confirmRect = new Rect(
					Screen.width / 2 - 160 * scale,
					Screen.height / 2 - 80 * scale,
					320 * scale,
					160 * scale);
					
				deadZones.Add(confirmRect);				
			
				GUILayout.BeginArea(confirmRect, GUI.skin.GetStyle("DialogBackdrop"));
				GUILayout.BeginVertical();
				GUILayout.Space(10 * scale);
				GUILayout.Label("Confirm",GetScaleStyle("MainTitle"));
				GUILayout.Space(10 * scale);
				GUILayout.Label("Exit to main menu?");
				
				GUILayout.FlexibleSpace();
				
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
					
					// Despite the dialog's question, the first button restarts the current level,
					// the middle one cancels, and the last one returns to the main menu.
					clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.RESTART), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
					if (ProcessButtonClick(confirmRect, ref clicked))
					{
						Time.timeScale = 1;
						showCompletionDialog = false;
						isComplete = false;
						loadingLevel = Application.loadedLevelName;
						LoadLevel();
					}
					
					GUILayout.Space(10 * scale);
		
					clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.CANCEL), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
					if (ProcessButtonClick(confirmRect, ref clicked))
					{
						StartCoroutine(SetBoolField("showExitConfirmation", false));
					}
					
					GUILayout.Space(10 * scale);
									
					clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.MENU), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale));
					if (ProcessButtonClick(confirmRect, ref clicked))
					{
						Time.timeScale = 1;
						DestroyLevel();
						ResumeMusic();
						SwitchGUI(mainMenu);
					}
					
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				// Input.mousePosition has its origin at the bottom left and GUI rectangles at the
				// top left, so y is flipped before the hit test. A press outside the dialog
				// dismisses it.
				if (Input.GetMouseButtonDown(0))
				{				
					Vector3 fingerPos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0);
					if (!confirmRect.Contains(fingerPos))
					{
						StartCoroutine(SetBoolField("showExitConfirmation", false));
					}
				}

				if (backButtonPressed == true )
				{
					backButtonPressed = false;
					StartCoroutine(SetBoolField("showExitConfirmation", false));
				}
				
				GUILayout.Space(15 * scale);
				GUILayout.EndVertical();
				GUILayout.EndArea();			
			}
			
			Rect baseRect = new Rect(
				Screen.width - 55 * scale,
				45 * scale,
				50 * scale,
				40 * scale);
			deadZones.Add(baseRect);
			
			GUILayout.BeginArea(baseRect);
			
			// The arrow icon reflects whether the menu currently has any height, not the toggle
			// state, so it only changes back once the menu has fully closed.
			clicked = GUILayout.Button((Texture)GetIcon((buttonMenuHeight > 0 ? (int)IconEnum.LESSARROW : (int)IconEnum.MOREARROW)), GUILayout.Width(50 * scale), GUILayout.Height(40 * scale));
			if (ProcessButtonClick(baseRect, ref clicked))
			{
				buttonMenuOpening = !buttonMenuOpening;
			}
			
			GUILayout.EndArea();
			
			if (buttonMenuOpening)
			{
				// The area grows with the animated height, so buttons beyond the current height
				// are clipped by the area while the menu slides open.
				baseRect = new Rect(
					Screen.width - 55 * scale,
					90 * scale,
					50 * scale,
					buttonMenuHeight * scale);
				deadZones.Add(baseRect);
				
				GUILayout.BeginArea(baseRect);
				
				GUILayout.BeginVertical();
				
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.MENU), GUILayout.Width(50 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(baseRect, ref clicked))
				{
					showExitConfirmation = true;
				}
				
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.TOGGLE_2DORBIT), GUILayout.Width(50 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(baseRect, ref clicked))
				{
					print("3D mode");
					if (mouseOrbit)
					{
						mouseOrbit.turnOn3D = !mouseOrbit.turnOn3D;
					}
				}
				
				clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.CAMERA), GUILayout.Width(50 * scale), GUILayout.Height(40 * scale));
				if (ProcessButtonClick(baseRect, ref clicked))
				{
					StartCoroutine(Screenshot());
				}
				
				// The bomb button works only while bombs are placed and no slider is running;
				// otherwise an unavailable icon is drawn, and its click result is not used.
				// Holding B also detonates, but only while the menu is open.
				if (activeBombs.Count > 0 && !showTimeSlider)
				{
					clicked = GUILayout.Button((Texture)GetIcon((int)IconEnum.BOMB), GUILayout.Width(50 * scale), GUILayout.Height(40 * scale));
					if (ProcessButtonClick(baseRect, ref clicked) || Input.GetKey(KeyCode.B))
					{
						Bomb();
					}
				}
				else GUILayout.Button((Texture)GetIcon((int)IconEnum.BOMBUNAVAIL), GUILayout.Width(50 * scale), GUILayout.Height(40 * scale));

				GUILayout.FlexibleSpace();
				
				GUILayout.EndVertical();
				
				GUILayout.EndArea();
			}
			
			// The look pad, help text and time slider are lifted by the height of the bottom ad
			// bar, which is 0 when no PurchaseManager was found.
			int botAdBarHeight = 0;
			
			if( purchaseManager != null )
				botAdBarHeight = AdAdapter.GetAdMobHeight( purchaseManager.ShowAds() );
			
			isCameraLookHelpShowing = false;
			if (showCameraLook)
			{
				
				int texIndex = (int)IconEnum.LOOKUNAVAIL;
				if (mouseOrbit && mouseOrbit.GetCameraLookFly())
				{
					if (mouseOrbit.GetHitCameraLookDeadZone())
					{
						texIndex = (int)IconEnum.LOOKFARDZAVAIL;
					}
					else
					{
						texIndex = (int)IconEnum.LOOKFARAVAIL;
					}
				}
			
				int offset = 5;
				
				// The dead zone is the pad plus a 5-pixel margin on each side. For example, with
				// cameraLookScale 2, an 800-pixel screen and a 50-pixel ad bar: size 60*2 + 10 =
				// 130 and top 800 - 120 - 10 - 50 = 620.
				deadZones.Add(new Rect(0, Screen.height - 60 * cameraLookScale - 2 * offset - botAdBarHeight, 60 * cameraLookScale + 2 * offset, 60 * cameraLookScale + 2 * offset));
				if (mouseOrbit)
				{
					// MouseOrbit gets the same pad rectangle and scale that are drawn below, so
					// its hit tests match the visible icon.
					mouseOrbit.SetCameraLookZone(new Rect(offset, Screen.height - 60 * cameraLookScale - offset - botAdBarHeight, 60 * cameraLookScale, 60 * cameraLookScale));
					mouseOrbit.SetCameraLookScale(cameraLookScale);
				}
				
				GUILayout.BeginArea(new Rect(offset, Screen.height - 60 * cameraLookScale - offset - botAdBarHeight, 60 * cameraLookScale, 60 * cameraLookScale));
				GUILayout.Button((Texture)GetIcon(texIndex), GUI.skin.GetStyle("TransparentButton"), GUILayout.Width(60 * cameraLookScale), GUILayout.Height(60 * cameraLookScale));
				GUILayout.EndArea();
				
				// The help overlay appears only during a single touch or a stylus drag, when
				// GameManager enables look help and MouseOrbit reports that the pointer hit the
				// look pad. Its flag later suppresses the time slider and is passed to sub GUIs.
				if ((Input.touchCount == 1) || (StylusTracker.touchPhase == TouchPhase.Moved))
				{
					if (GameManager.GetInstance().GetShowCameraLookHelp())
					{
						if (mouseOrbit && mouseOrbit.ProcessHitCameraLook(Input.mousePosition))
						{
							if (Input.touchCount == 0 || Input.touchCount == 1)
							{
								Texture2D helpTexture = GetIcon((int)IconEnum.LOOK_HELP);
								
								GUI.DrawTexture(
									new Rect(Screen.width / 2 - helpTexture.width / 2, Screen.height / 2 - helpTexture.height / 2 - botAdBarHeight - 10 * scale,
											helpTexture.width, helpTexture.height),
									helpTexture);
									
								GUI.Label(
									new Rect(Screen.width / 2 - helpTexture.width, Screen.height / 2 + helpTexture.height / 2 - botAdBarHeight - 10 * scale,
											2 * helpTexture.width, helpTexture.height / 2),
									"Touch and drag anywhere with your right hand to look around");
								
								GUI.Label(
									new Rect(offset + 60 * cameraLookScale, Screen.height - offset - botAdBarHeight - 45 * scale, 120 * scale, 40 * scale),
									"Move with your left hand");
									
								isCameraLookHelpShowing = true;
							}
						}
					}
				}
			}
		
			if (showTimeSlider && !isCameraLookHelpShowing)
			{
				// The slider starts to the right of the look pad, shifted by half the pad's width
				// when the pad is shown.
				int camOffsetPx0 = (showCameraLook ? (int)(30 * cameraLookScale) : 0);
			
				// The whole strip around the slider goes into the interactive dead zones, so drags
				// on it are not taken as camera input.
				Rect eatingDeadZone = new Rect(60 * scale + camOffsetPx0, Screen.height - 60 * scale - botAdBarHeight, Screen.width - 120 * scale, 60 * scale);
				interactiveDeadZones.Add(eatingDeadZone);
				
				baseRect = new Rect(
					80 * scale + camOffsetPx0,
					Screen.height - 50 * scale - botAdBarHeight,
					Screen.width - 160 * scale,
					40 * scale);
				
				GUILayout.BeginArea(baseRect);
				
				// The drawn slider only displays the value; its result is ignored, and the new
				// time scale comes from ProcessTimeSlider's own touch handling.
				GUILayout.HorizontalSlider(Time.timeScale, 0, 1, GetScaleStyle("TimeSlider"), GetScaleStyle("TimeSliderThumb"));
				Time.timeScale = ProcessTimeSlider(baseRect, Time.timeScale);
				GUILayout.EndArea();
				
				// Time.time advances with timeScale, so slowing time with the slider stretches how
				// long, in real seconds, the slider stays up. When it expires, normal speed is
				// restored.
				if ((Time.time - timeSliderTimer) > bombDuration)
				{
					showTimeSlider = false;
					Time.timeScale = 1;
				}
			}
		}
		
		if (subGUIs != null && loadingLevel == null)
		{
			// Each sub GUI gets this GUI, both dead-zone lists, and a snapshot of the dialog and
			// look-pad state, so it can add its own rectangles and hide itself behind dialogs.
			// Skipped while a level is loading.
			SubGUIOption cameraLookScaleOption = new SubGUIOption("CameraLookScale", cameraLookScale);
			SubGUIOption timeSliderOption = new SubGUIOption("ShowTimeSlider", showTimeSlider);
			SubGUIOption cameraLookHelpOption = new SubGUIOption("IsCameraLookHelpShowing", isCameraLookHelpShowing);
			SubGUIOption completionDialogOption = new SubGUIOption("ShowCompletionDialog", showCompletionDialog);
			SubGUIOption screenshotDialogOption = new SubGUIOption("ShowScreenshotDialog", showScreenshotDialog);
			SubGUIOption exitConfirmationOption = new SubGUIOption("ShowExitConfirmation", showExitConfirmation);
			
			foreach (BaseGUI baseGui in subGUIs)
			{
				SubGUI subGui = baseGui as SubGUI;
				if (subGui != null)
					subGui.OnSubGUI(this, deadZones, interactiveDeadZones, new SubGUIOption[] { cameraLookScaleOption, timeSliderOption, cameraLookHelpOption, completionDialogOption, screenshotDialogOption, exitConfirmationOption } );
			}
		}
		
		// The spinner replaces every collected zone with one full-screen interactive dead zone, so
		// camera input is blocked while it shows.
		if (showProgressSpinner)
		{
			deadZones.Clear();
			interactiveDeadZones.Clear();
			interactiveDeadZones.Add(new Rect(0, 0, Screen.width, Screen.height));
			DrawProgressSpinner();
		}
		
		if ( mouseOrbit )
		{
			mouseOrbit.SetScale( scale );
			mouseOrbit.SetGuiElements(deadZones.ToArray());
			mouseOrbit.SetDeadZones(interactiveDeadZones.ToArray());	
			
		    // In 3D mode, with guide dots enabled and a non-zero viewing mode, a reticule is drawn
		    // near the top at one quarter and at three quarters of the screen width.
		    if( mouseOrbit.turnOn3D && GameManager.GetInstance().GetGuideDots3D() && GameManager.GetInstance().GetViewingMode3D() != 0 )
			{
			    GUILayout.BeginArea( new Rect( Screen.width / 4 - 10 * scale, 10 * scale, 20 * scale, 20 * scale ) );
				GUILayout.Label((Texture)GetIcon((int)IconEnum.RETICULE));
				GUILayout.EndArea();
			    GUILayout.BeginArea( new Rect( 3 * Screen.width / 4 - 10 * scale, 10 * scale, 20 * scale, 20 * scale ) );
				GUILayout.Label((Texture)GetIcon((int)IconEnum.RETICULE));
				GUILayout.EndArea();
			}
		}
	}
	
	/// <summary>
	/// Sends OnBomb to each placed bomb that still exists, then empties the list and starts the
	/// time slider. With no bombs placed it does nothing.
	/// </summary>
	public void Bomb()
	{
	    if (activeBombs.Count > 0)
	    {
		    foreach (GameObject bomb in activeBombs)
		    {
		        if (bomb)
			    	bomb.SendMessage("OnBomb", null, SendMessageOptions.DontRequireReceiver);
		    }
			
			activeBombs.Clear();
		
			showTimeSlider = true;
			timeSliderTimer = Time.time;
			completionDelay = bombDuration + .1f;
		}
	}
	
	/// <summary>
	/// Disabling the component stops OnGUI, so the frame after the first yield renders without the
	/// HUD. The old file is deleted first, so the wait loop only ends once a new, non-empty capture
	/// exists. A further half second measured in real time (unaffected by timeScale) passes before
	/// the HUD returns. The PNG is then read into a fresh texture, and the screenshot dialog is
	/// opened.
	/// </summary>
	public IEnumerator Screenshot()
	{
		print("screen shot");
		print(Application.temporaryCachePath);
		
		enabled = false;

		yield return 0;
		
		if (mouseOrbit)
		{
			mouseOrbit.HighlightSelected(false);
		}
				
		GameObject go = new GameObject("Camera sound");
		AudioSource cameraAudioSrc = (AudioSource)go.AddComponent(typeof(AudioSource));
		go.transform.position = transform.position;
		cameraAudioSrc.playOnAwake = false;
		cameraAudioSrc.loop = false;
		cameraAudioSrc.clip = cameraSound;
		cameraAudioSrc.rolloffMode = AudioRolloffMode.Linear;
		cameraAudioSrc.Play();
		
		File.Delete(Application.temporaryCachePath + "/Screenshot.png");
		
		Application.CaptureScreenshot("../cache/Screenshot.png", (int)screenShotScale);
		
		yield return new WaitForEndOfFrame();
		
		FileInfo fileInfo = new FileInfo(Application.temporaryCachePath + "/Screenshot.png");
			
		while (!fileInfo.Exists || fileInfo.Length == 0)
		{
			yield return 0;
			fileInfo.Refresh();
		}
		
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		
		Destroy(go);		
		
		enabled = true;

		if (mouseOrbit)
		{
			mouseOrbit.HighlightSelected(true);
		}
		
		if (screenshotTexture)
			Destroy(screenshotTexture);
			
		FileStream fs = new FileStream(Application.temporaryCachePath + "/Screenshot.png", FileMode.Open);
		byte[] pngBytes = new byte[0];
		if (fs != null)
		{
			pngBytes = new byte[fs.Length];
			fs.Read(pngBytes, 0, pngBytes.Length);
			fs.Close();
		}
		
		// The 4 by 4 size is only a starting size; LoadImage resizes the texture to the PNG's
		// dimensions.
		screenshotTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);
		screenshotTexture.LoadImage(pngBytes);
		
		showScreenshotDialog = true;
	}
	
	public void SwitchToPreview(string itemTitle, string productId, ItemPackImage[] previewImages)
	{
	}
	
	/// <summary>
	/// Destroys every GameObject in the scene except those tagged DontDestroyOnLoad, those named
	/// "prime[31]", and direct children of an object with that name; then frees assets that are no
	/// longer referenced.
	/// </summary>
	public void DestroyLevel()
	{
		GameManager.GetInstance().OnDestroyLevel();
	
		GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		
		foreach (GameObject gameObject in gameObjects)
		{
			if (gameObject != null && gameObject.tag != "DontDestroyOnLoad" && gameObject.name != "prime[31]" && (gameObject.transform.parent == null || gameObject.transform.parent.name != "prime[31]"))
			{
				Destroy(gameObject);
			}
		}
			
		Resources.UnloadUnusedAssets();
	}

	public void OnBombPlaced(GameObject bomb)
	{
		activeBombs.Add(bomb);
	}
	
	/// <summary>
	/// Destroys and removes the most recently placed bomb, last in first out; with no bombs placed
	/// it does nothing.
	/// </summary>
	public void OnBombRemoved()
	{
		if (activeBombs.Count >= 1)
		{
			Destroy(activeBombs[activeBombs.Count -1]);
			activeBombs.RemoveAt(activeBombs.Count - 1);
		}
	}
	
	protected void LoadCameraLookScaleIcon()
	{
		string scaleString = string.Empty;
		
		if (cameraLookScale > 1)
		{
			scaleString =  "@" + Mathf.CeilToInt(cameraLookScale) + "x";
		}
		
		iconTextures[(int)IconEnum.LOOKUNAVAIL] = Resources.Load(icons[(int)IconEnum.LOOKUNAVAIL] + scaleString) as Texture2D;
		iconTextures[(int)IconEnum.LOOKFARAVAIL] = Resources.Load(icons[(int)IconEnum.LOOKFARAVAIL] + scaleString) as Texture2D;
		iconTextures[(int)IconEnum.LOOKFARDZAVAIL] = Resources.Load(icons[(int)IconEnum.LOOKFARDZAVAIL] + scaleString) as Texture2D;
		
		print("Load camera look icon " + icons[(int)IconEnum.LOOKUNAVAIL] + scaleString);
	}
	
	/// <summary>
	/// The thumb is 48 by 40 (times scale) and moves along the track in proportion to the value.
	/// With the track at x 80, width 640, scale 1 and value 0.5, the thumb's left edge is at 80 +
	/// 0.5 * 592 = 376. A touch at x 400 maps back to (400 - 80 - 24) / 592 = 0.5, the thumb's
	/// centre.
	/// </summary>
	protected float ProcessTimeSlider(Rect baseRect, float timeScale)
	{
		bool	pointFound = false;
		Rect	thumbRect = new Rect(baseRect.x + timeScale * (baseRect.width - 48 * scale), baseRect.y, 48 * scale, 40 * scale);

		Vector3 position = Input.mousePosition;
		// Vector3.zero means that no finger is on the track outside the thumb.
		Vector3 inactiveFinger = Vector3.zero;

		// A touch on the thumb starts or continues a drag; lifting it ends the drag. A touch
		// elsewhere on the track is only remembered, to be used as the position when no finger is
		// on the thumb.
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (thumbRect.Contains(new Vector3(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y, 0)))
			{
				if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
					timeSliderState = 0;
				}
				else
				{
					position = Input.GetTouch(i).position;
					pointFound = true;
					timeSliderState = 1;
				}
			}
			else if (baseRect.Contains(new Vector3(Input.GetTouch(i).position.x, Screen.height - Input.GetTouch(i).position.y, 0)))
			{
				inactiveFinger = Input.GetTouch(i).position;
			}
		}	
		
		if (!pointFound && inactiveFinger != Vector3.zero)
		{
			position = inactiveFinger;
		}
		
		// The stylus can start a drag only by pressing on the thumb at the current position.
		if (StylusTracker.touchPhase == TouchPhase.Began || StylusTracker.touchPhase == TouchPhase.Moved)
		{
			if (thumbRect.Contains(new Vector3(position.x, Screen.height - position.y, 0)))
			{
				pointFound = true;
				timeSliderState = 1;
			}
		}
		
		// While the drag state holds and the pointer stays inside the track, the value follows the
		// pointer and is clamped to 0 through 1. Any other case ends the drag, so the next drag
		// must start on the thumb again.
		if ((Input.touchCount > 0 || StylusTracker.IsValidTouchPhase()) && timeSliderState == 1 && baseRect.Contains(new Vector3(position.x, Screen.height - position.y, 0)))
		{
			timeScale = (position.x - baseRect.x - 24 * scale) / (baseRect.width - 48 * scale);
			if (timeScale < 0)
				timeScale = 0;
			if (timeScale > 1)
				timeScale = 1;
		}
		else
		{
			timeSliderState = 0;
		}
		
		// The bracket keys nudge the value by 0.01 per OnGUI call; this runs after the range
		// clamp above, and the value is kept from going below 0.
		if (Input.GetKey(KeyCode.RightBracket))
		{
			timeScale += .01f;
		}
		if (Input.GetKey(KeyCode.LeftBracket))
		{
			timeScale -= .01f;
		}
		if (timeScale < 0)
			timeScale = 0;
		
		return timeScale;
	}

	/// <summary>
	/// Applies the change one frame after the call, outside the current GUI pass. Field names that
	/// are not listed are ignored.
	/// </summary>
	private IEnumerator SetBoolField(string fieldName, bool fieldValue)
	{
		yield return 0;
		
		switch (fieldName)
		{
		case "showScreenshotDialog":
			showScreenshotDialog = fieldValue;
			break;
		case "showBuyBombDialog":
			showBuyBombDialog = fieldValue;
			break;
		case "showExitConfirmation":
			showExitConfirmation = fieldValue;
			break;
		}
	}
}
