/*
 * Runs the in-level HUD. Each Update it copies score, time and part count from GameManager, opens
 * a completion panel a delay after the part count hits zero, swaps the bomb and camera-look
 * buttons, and passes the camera-look and time-slider rectangles to MouseOrbit as touch zones.
 * Bombs registered through OnBombPlaced are set off together by Bomb, which opens a slow-motion
 * time slider until OnBombDone. That slider is driven by touch through OnTimeSlider or by VR
 * buttons in HandleVRInput, and both share vrTimescale as the chosen speed. Screenshot hides the
 * HUD and captures an image for saving or sharing, and DestroyLevel clears the scene when leaving
 * or reloading.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


[AddComponentMenu("UI/LevelUI")]
public class LevelUI: BaseUI
{
	public int level;
	public string levelName;
	public MouseOrbit mouseOrbit;
	public Vector3 bombPosition;
	/// <summary>
	/// Seconds the time slider stays up after a detonation; Bomb also stretches the completion
	/// delay to this value plus 0.1 s.
	/// </summary>
	public float bombDuration = 5;
	public ItemPackImage[] bombImages;
	public AudioClip cameraSound;
	public AudioClip completeSound;
	public Text scoreText;
	public Text timeText;
	public Text partsText;
	public Text completeScoreText;
	public Text completeHighScoreText;
	public Text completeTimeText;
	public Text completeBestTimeText;
	public GameObject exitPanel;
	public GameObject screenShotPanel;
	public GameObject screenShot;
	public GameObject completePanel;
	public GameObject bombUnlockPanel;
	public GameObject scorePanel;
	public GameObject partsPanel;
	public GameObject expanderButton;
	public GameObject bottomPanel;
	public GameObject bottomBar;
	public GameObject buyBombPanel;
	public GameObject bombLockButton;
	public GameObject bombUnlockButton;
	public GameObject bombExplodeButton;
	public GameObject screenshotButton;
	public GameObject cameraLook;
	public GameObject cameraLookFlyMode;
	public GameObject cameraLookFly;
	public GameObject adPanel;
	public GameObject demoText;
	public GameObject demoPanel;
	public Scrollbar timeSlider;
	/// <summary>
	/// Screen-space zones with a top-left origin, rebuilt every Update and handed to MouseOrbit.
	/// </summary>
	private Rect debugCameraLook = new Rect(0, 0, 0, 0);
	private Rect debugTimeSlider = new Rect(0, 0, 0, 0);
	private bool vrTriggerDown;
	private bool vrTimeRightDown;
	private bool vrTimeLeftDown;
	/// <summary>
	/// The speed the player chose, by slider drag or VR weapon buttons; the VR trigger boost always
	/// falls back to it.
	/// </summary>
	private float vrTimescale;
	/// <summary>
	/// Set when HandleVRInput writes timeSlider.value itself, so OnTimeSlider does not take that
	/// written value as a new player choice.
	/// </summary>
	private bool vrIgnoreTimeslider;
	private bool isComplete;
	public bool hasBeenCompleted;
	/// <summary>
	/// Seconds between the part count reaching zero and the completion panel appearing; Bomb raises
	/// it.
	/// </summary>
	private float completionDelay = 3;
	private float completionTime;
	private Texture2D screenshotTexture;
	private string caption = string.Empty;
	private PurchaseManager purchaseManager;
	private GameObject controlUi;
	private GameObject weaponUi;
	public GameObject adAdapter;
	
	// Use this for initialization
	protected void Start ()
	{
		print("Load level " + level);
		
		// GameManager gets the level number here, before Update first reads score, time and parts
		// from it.
		GameManager.GetInstance().OnLoadLevel(level);
		
		// Add main menu on stack
		GameObject mainMenu = MainMenuUI.Instance;
		// Records the main menu as the screen this HUD goes back to.
		if (mainMenu) { previousGui = mainMenu; }
		
		// Get controls
		controlUi = GameObject.Find("/ControlUI");
		weaponUi = GameObject.Find("/WeaponUI");
		
		GameObject iapManager = GameObject.Find("/PurchaseManager"); 
		if (!iapManager)
		{
			print("Warning: PurchaseManager not found");
			// Without a purchase manager the early return also skips the purchase refresh and the
			// demo text and panel.
			return;
		}
		purchaseManager = iapManager.GetComponent<PurchaseManager>();
		RefreshPurchaseState();

		if (GameManager.GetInstance().GetDemoMode())
		{
			demoText.SetActive(true);
			demoPanel.SetActive(true);
		}
	}
	
	/// <summary>
	/// The bomb counts as unlocked if the level was completed before or the unlock was bought. The
	/// ad adapter is kept only while ads show or demo mode is on. Otherwise it is destroyed and the
	/// field cleared, so the later if (adAdapter) checks skip interstitials.
	/// </summary>
	public void RefreshPurchaseState()
	{
		// Check purchase state
		if (purchaseManager)
		{
			hasBeenCompleted = GameManager.GetInstance().HasLevelBeenCompleted() ||
				purchaseManager.IsPurchased(ProductId.UNLOCKBOMB);
			
			if (purchaseManager.ShowAds() || GameManager.GetInstance().GetDemoMode())
			{
				if (adAdapter) { adAdapter.SetActive(true); }
			}
			else
			{
				if (adAdapter)
				{
					Destroy(adAdapter);
					adAdapter = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Interstitial and normal time scale come first, then 3D mode is turned off and the level is
	/// torn down before music resumes and the menu returns.
	/// </summary>
	public void OnMainMenu()
	{
		if (adAdapter) { AdAdapter.ShowInterstitial(); }
		Time.timeScale = 1;
		if (mouseOrbit && mouseOrbit.IsTurnOn3D()) { mouseOrbit.TurnOn3D(false); }
		DestroyLevel();
		ResumeMusic();
		PopGUI();
	}
	
	/// <summary>
	/// Runs on every re-enable; on the first enable Start has not run, so purchaseManager is still
	/// null and nothing changes.
	/// </summary>
	protected void OnEnable()
	{
		RefreshPurchaseState();
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		// Runs before scale is recomputed further down, so it uses the value from the previous
		// pass.
		TouchTracker.UpdateTapCount(scale);
		
		int score = GameManager.GetInstance().GetScore();
		scoreText.text = score.ToString();
		timeText.text = GameManager.GetInstance().GetTimeString();
		partsText.text = GameManager.GetInstance().GetParts().ToString();
		
		// Check completion
		bool complete = GameManager.GetInstance().GetParts() == 0;
		// Only the first frame with zero parts starts the timer; isComplete stays set until
		// OnReload clears it.
		if (complete && !isComplete)
		{
			// Show completion after delay
			isComplete = true;
			completionTime = Time.time + completionDelay;
		}
		
		// Example: parts reach zero at Time.time 40 with the default delay, so the panel opens
		// after 43; after a bomb with bombDuration 5 it opens after 45.1. The activeSelf check
		// keeps it from being rebuilt every frame.
		if (isComplete && !completePanel.activeSelf && (Time.time > completionTime))
		{
			int hiScore = GameManager.GetInstance().GetHiScore();
			// A score equal to the high score is marked new, so 1200 against 1200 reads "1200
			// New!".
			string hiScoreStr = hiScore.ToString() + ((score == hiScore) ? "  New!" : string.Empty);
			string bestTimeStr = GameManager.GetInstance().GetBestTimeString();
			string timeStr = GameManager.GetInstance().GetEndTimeString();
			
			bestTimeStr += (bestTimeStr == timeStr) ? "  New!" : string.Empty; 
			completeBestTimeText.text = bestTimeStr;
			completeTimeText.text = timeStr;
			completeHighScoreText.text = hiScoreStr;
			completeScoreText.text = score.ToString();
			
			// Hide controls
			if (controlUi != null) { controlUi.SetActive(false); }
			if (weaponUi != null) { weaponUi.SetActive(false); }

			screenShotPanel.SetActive(false);
			
			completePanel.SetActive(true);
			
			// Play audio
			GameObject soundObject = new GameObject("Complete sound");
			AudioSource audio = soundObject.AddComponent<AudioSource>();
			soundObject.transform.position = transform.position;
			audio.playOnAwake = false;
			audio.loop = false;
			audio.clip = completeSound;
			audio.rolloffMode = AudioRolloffMode.Linear;
			audio.Play();
			Destroy(soundObject, audio.clip.length);
		}
		
		// Check VR/ScreenShot/Bomb buttons visibility
		if ((activeBombs.Count > 0) && !timeSlider.gameObject.activeSelf)
		{
			// Show bomb trigger, hide unlock and lock
			bombExplodeButton.SetActive(true);
			bombUnlockButton.SetActive(false);
			bombLockButton.SetActive(false);
		}
		else
		{
			// Show lock, hide bomb trigger and unlock
			bombExplodeButton.SetActive(false);
			bombUnlockButton.SetActive(false);
			bombLockButton.SetActive(true);
		}
		
		// Uses whichever look control was active coming into this frame; the toggles below change
		// the rectangle only from the next frame.
		GameObject activeCameraLook = cameraLook;
		
		if (cameraLookFlyMode.activeSelf)
		{
			activeCameraLook = cameraLookFlyMode;
		}
		else if (cameraLookFly.activeSelf)
		{
			activeCameraLook = cameraLookFly;
		}
		
		HorizontalLayoutGroup hlg = bottomBar.GetComponent<HorizontalLayoutGroup>();
		// Portrait screens get less right padding on the bottom bar.
		if (Screen.width < Screen.height)
		{
			hlg.padding.right = 30;
		}
		else
		{
			hlg.padding.right = 60;
		}

		// Get rect
		RectTransform camRt = activeCameraLook.GetComponent<RectTransform>();
		RectTransform timerRt = timeSlider.GetComponent<RectTransform>();
		Vector3[] camWc = new Vector3[4];
		Vector3[] timerWc = new Vector3[4];
		camRt.GetWorldCorners(camWc);
		timerRt.GetWorldCorners(timerWc);
		
		// Flip y-axis, left at top
		int i = 0;
		// World corners come as bottom-left, top-left, top-right, bottom-right. After flipping y
		// to a top-left origin, corner 1 has the smallest x and y and corner 3 the largest.
		foreach (Vector3 c in camWc) { camWc[i++] = new Vector3(c.x, Screen.height - c.y, c.z); }
		i = 0;
		foreach (Vector3 c in timerWc) { timerWc[i++] = new Vector3(c.x, Screen.height - c.y, c.z); }

		// In fly mode, cameraLookFly shows when the touch hit the dead zone and cameraLookFlyMode
		// otherwise; outside fly mode only cameraLook shows.
		if (mouseOrbit && mouseOrbit.GetCameraLookFly())
		{
			if (mouseOrbit.GetHitCameraLookDeadZone())
			{
				cameraLookFly.SetActive(true);
				cameraLookFlyMode.SetActive(false);
				cameraLook.SetActive(false);
			}
			else
			{
				cameraLookFlyMode.SetActive(true);
				cameraLookFly.SetActive(false);
				cameraLook.SetActive(false);
			}
		}
		else
		{
			cameraLook.SetActive(true);
			cameraLookFly.SetActive(false);
			cameraLookFlyMode.SetActive(false);
		}
		
		// Update MouseOrbit deadzone from UI rect
		debugCameraLook = new Rect(camWc[1] - new Vector3(5, 5, 0), (camWc[3] - camWc[1]) + new Vector3(10, 10, 0));
		mouseOrbit.SetCameraLookZone(debugCameraLook);
		
		// The slider zone is widened by 20 on each side but not made taller, and it is registered
		// only while the slider is visible.
		debugTimeSlider = new Rect(timerWc[1] - new Vector3(20, 0, 0), (timerWc[3] - timerWc[1]) + new Vector3(40, 0, 0));
		if (timeSlider.IsActive()) { mouseOrbit.SetDeadZones(new Rect[] { debugTimeSlider } ); }

		// Use one unit for camera controller to pixel ratio
		if (camRt.rect.width != 0)
		{
			// Controller scale is whole hundreds of dpi, with 250 used when dpi is unknown: 320
			// dpi gives 3, and unknown gives 2.
			mouseOrbit.SetScale(Mathf.Floor((Screen.dpi == 0 ? 250 : Screen.dpi) / 100f));
			// Screen span per layout unit: a control 300 units wide covering 600 on screen gives
			// 2.
			scale = (camWc[2].x - camWc[1].x) / camRt.rect.width;
			mouseOrbit.SetCameraLookScale(scale);
		}
		
		// Back key closes the topmost thing in this order: 3D mode, exit prompt, screenshot panel,
		// bomb purchase panel. With none of them open it opens the exit prompt.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (mouseOrbit.IsTurnOn3D()) { mouseOrbit.TurnOn3D(false); }
			else if (exitPanel.activeSelf) { OnPlay(); }
			else if (screenShotPanel.activeSelf) { OnScreenshotExit(); }
			else if (buyBombPanel.activeSelf) { OnBombBack(); }
			else { OnExit(); }
		}
		
		HandleVRInput();
		
		// The ad strip height stays 0 without a purchase manager.
		int adH = 0;
		if (purchaseManager != null) { adH = AdAdapter.GetAdMobHeight(purchaseManager.ShowAds() || GameManager.GetInstance().GetDemoMode()); }
		LayoutElement layout = adPanel.GetComponent<LayoutElement>();
		layout.preferredHeight = adH;
	}
	
	public void OnExit()
	{
		exitPanel.SetActive(true);
	}

	public void OnDemo()
	{
		StartCoroutine(SetInactiveNextFrame(new GameObject[] { demoPanel }));
	}
	
	public void OnPlay()
	{
		StartCoroutine(SetInactiveNextFrame(new GameObject[] { exitPanel }));
	}
	
	public void OnScreenshot()
	{
		StartCoroutine(Screenshot());
	}
	
	/// <summary>
	/// Frees the preview texture; controls come back only while the time slider is hidden.
	/// </summary>
	public void OnScreenshotSave()
	{
		PhotoAlbumUtils.SaveImageToPhotoAlbum("Screenshot.png");
		Destroy(screenshotTexture);
		StartCoroutine(SetInactiveNextFrame(new GameObject[] { screenShotPanel }));  
		if (!timeSlider.gameObject.activeSelf)
		{ 
			StartCoroutine(SetActiveNextFrame(new GameObject[] { controlUi, weaponUi }));  
		}
	}
	
	public void OnScreenshotShare()
	{
		// The caption is shared together with the screenshot file in the temporary cache.
		caption = "Demolished "+ levelName + " in Disassembly 3D for Android!";
		ShareAndroid.OpenAndroidShare( caption, Application.temporaryCachePath + "/Screenshot.png");
	}
		
	public void OnScreenshotExit()
	{
		StartCoroutine(SetInactiveNextFrame(new GameObject[] { screenShotPanel }));  
		if (!timeSlider.gameObject.activeSelf)
		{ 
			StartCoroutine(SetActiveNextFrame(new GameObject[] { controlUi, weaponUi }));  
		}
	}
	
	public void On3D()
	{
		if (mouseOrbit) { mouseOrbit.TurnOn3D(!mouseOrbit.IsTurnOn3D()); }
	}
	
	public void OnBomb()
	{
		// Demo mode never detonates; otherwise bombs go off only while Update shows the explode
		// button.
		if (GameManager.GetInstance().GetDemoMode()) { return; }
		
		if (bombExplodeButton.activeSelf)
		{
			this.Bomb();
		}
	}
	
	public void OnBombBack()
	{
		StartCoroutine(SetInactiveNextFrame(new GameObject[] { buyBombPanel }));
	}
	
	/// <summary>
	/// Tears the level down and resets slow motion and completion state, then opens a loading
	/// screen that reloads the current scene by name.
	/// </summary>
	public void OnReload ()
	{
		if (adAdapter) { AdAdapter.ShowInterstitial(); }
		DestroyLevel();
		timeSlider.gameObject.SetActive(false);
		Time.timeScale = 1;
		completePanel.SetActive(false);
		
		// Reset completion state
		isComplete = false;
		
		// Reload level
		GameObject loading = Instantiate(loadingScreen, Vector3.zero, Quaternion.identity) as GameObject;
		LoadingUI loadingUI = loading.GetComponent<LoadingUI>();
		loadingUI.SetLoadingLevel(SceneManager.GetActiveScene().name);
		loadingUI.previousGui = mainMenu;
		loadingUI.PushActiveGUI(mainMenu, loading);
	}

	/// <summary>
	/// Bombs in placement order: OnBombRemoved takes from the end and Bomb empties the list.
	/// </summary>
	private List<GameObject> activeBombs = new List<GameObject>();
	/// <summary>
	/// Supersize factor passed to the screenshot capture.
	/// </summary>
	private float screenShotScale = 1;
	
	protected void OnGUI()
	{	
		StylusTracker.UpdateTapCount(1f);
	}
	
	/// <summary>
	/// Does nothing when no bombs are placed. Each bomb still alive gets an OnBomb message, with no
	/// error if it is unhandled. The list is then emptied so the same bombs cannot be set off
	/// twice.
	/// </summary>
	public void Bomb()
	{
		if (activeBombs.Count > 0)
		{
			foreach (GameObject bomb in activeBombs)
			{
				if (bomb) { bomb.SendMessage("OnBomb",  null, SendMessageOptions.DontRequireReceiver); }
			}
	
			activeBombs.Clear();
			
			// Hide weapon panel while slow motion
			if (weaponUi != null)
			{
				weaponUi.SendMessage("OnBomb",  null, SendMessageOptions.DontRequireReceiver);
				StartCoroutine(SetInactiveNextFrame(new GameObject[] { weaponUi }));
			}
			
			// Enable time slider
			timeSlider.gameObject.SetActive(true);
			// The slider starts at the current speed, which also becomes the VR target speed.
			timeSlider.value = Time.timeScale;
			vrTimescale = Time.timeScale;

			// Disable time slider after explosion done
			Invoke("OnBombDone", bombDuration);
			
			// Delay complete panel until explosion is done
			completionDelay = bombDuration + 0.1f;
		}
	}
	
	public void OnBombDone()
	{
		if (weaponUi != null) { weaponUi.SetActive(true); }
		timeSlider.gameObject.SetActive(false);
		Time.timeScale = 1;
		ResetVRInput();
	}
	
	/// <summary>
	/// Every slider change sets the game speed. A change written by HandleVRInput is skipped once
	/// instead of becoming the target, while a player drag becomes the VR target speed.
	/// </summary>
	public void OnTimeSlider()
	{
		Time.timeScale = timeSlider.value;
			
		// Ignore manual input override when in vr mode
		if (vrIgnoreTimeslider)
		{
			// The slider move VR input made is ignored once; later hand moves count again.
			vrIgnoreTimeslider = false;
		}
		else // Update for vr
		{
			vrTimescale = timeSlider.value;
		}
	}
	
	/// <summary>
	/// Waits one frame between hiding the panels and capturing, so they are gone from the image.
	/// </summary>
	public IEnumerator Screenshot()
	{
		Debug.Log("screen shot");
		Debug.Log(Application.temporaryCachePath);
	
		yield return 0;
		
		// Hide panels
		scorePanel.SetActive(false);
		partsPanel.SetActive(false);
		expanderButton.SetActive(false);
		bottomPanel.SetActive(false);
		
		if (controlUi != null) { controlUi.SetActive(false); }
		if (weaponUi != null) { weaponUi.SetActive(false); }
		
		// controlUi and weaponUi stay hidden after this coroutine; OnScreenshotSave and
		// OnScreenshotExit bring them back.
		yield return 0;

		// Disable selected icon highlight before screenshot
		if (mouseOrbit) { mouseOrbit.HighlightSelected(false); }
		
		// Apply sound after hiding the ui
		GameObject soundObject = new GameObject("Camera sound");
		AudioSource cameraAudioSrc = soundObject.AddComponent<AudioSource>();
		soundObject.transform.position = transform.position;
		cameraAudioSrc.playOnAwake = false;
		cameraAudioSrc.loop = false;
		cameraAudioSrc.clip = cameraSound;
		cameraAudioSrc.rolloffMode = AudioRolloffMode.Linear;
		cameraAudioSrc.Play();

		// Clear temp dir
		File.Delete(Application.temporaryCachePath + "/Screenshot.png");
			
		// The old file was deleted just before, so the loop below waits for the new capture and
		// polls each frame until it exists and is non-empty.
		Application.CaptureScreenshot("../cache/Screenshot.png", (int) screenShotScale);  
		yield return new WaitForEndOfFrame();

		// Wait until the file is saved
		var info = new FileInfo(Application.temporaryCachePath + "/Screenshot.png");
		while (!info.Exists || info.Length == 0)
		{
			yield return 0;
			info.Refresh ();
		}
		
		// Delay, wait for audio to finish
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		
		Destroy(soundObject);
		
		// Restore panels
		scorePanel.SetActive(true);
		partsPanel.SetActive(true);
		expanderButton.SetActive(true);
		bottomPanel.SetActive(true);

		// Enable selected icon highlight after screenshot
		if (mouseOrbit) { mouseOrbit.HighlightSelected(true); }
		
		// Destroy previous texture so we don't leak textures
		if (screenshotTexture) { Destroy(screenshotTexture); }

		FileStream fs = new FileStream(Application.temporaryCachePath + "/Screenshot.png", FileMode.Open);
		byte[] pngBytes = new byte[0];
		if (fs != null)
		{
			pngBytes = new byte[fs.Length];
			fs.Read(pngBytes, 0, pngBytes.Length);
			fs.Close();

		}
		// The 4×4 size is only a start, since LoadImage resizes the texture to the PNG. Its width
		// and height then set the preview's aspect ratio.
		screenshotTexture = new Texture2D(4, 4, TextureFormat.RGB24, false);
		screenshotTexture.LoadImage(pngBytes);
		screenShot.GetComponent<RawImage>().texture = screenshotTexture;
		screenShot.GetComponent<AspectRatioFitter>().aspectRatio = (float)screenshotTexture.width / screenshotTexture.height;
		
		screenShotPanel.SetActive(true);
	}

	/// <summary>
	/// Opens an item preview screen set up with the given title, product and images, with this HUD
	/// as the screen to return to.
	/// </summary>
	public void SwitchToPreview(string itemTitle, string productId, ItemPackImage[] previewImages)
	{
		GameObject prevObj = (GameObject)Instantiate(itemPreview, Vector3.zero, Quaternion.identity);
		ItemPreview prevUI = prevObj.GetComponent<ItemPreview>();
		prevUI.productId = productId;
		prevUI.itemTitle = itemTitle;
		prevUI.itemImages = previewImages;
		prevUI.previousGui = gameObject;
		prevUI.PushGUI(gameObject, prevObj);
		Destroy(prevObj);
	}
	
	private void OnApplicationQuit()
	{
		// GameManager's level teardown also runs when the app quits.
		GameManager.GetInstance().OnDestroyLevel();
	}

	/// <summary>
	/// Destroys each root object of the active scene except: anything tagged DontDestroyOnLoad,
	/// named prime[31] or parented under it, holding an EventSystem, or holding this HUD. The main
	/// camera is also kept, with only its AudioSource stopped. Unused assets are then unloaded and
	/// a garbage collection forced.
	/// </summary>
	public void DestroyLevel()
	{
		print("destroying level");
		GameManager.GetInstance().OnDestroyLevel();
		GameObject[] objs = SceneManager.GetActiveScene().GetRootGameObjects();
		foreach (GameObject obj in objs)
		{
			if (obj && obj.tag != "DontDestroyOnLoad" && obj.name != "prime[31]")
			{
				// Don't delete children of prime[31]
				if (obj.transform.parent != null && obj.transform.parent.name == "prime[31]")
				{
					continue;
				}
				// Don't delete event system
				if (obj.GetComponent<EventSystem>())
				{
					continue;
				}
				// Don't delete self
				if (obj.GetComponent<LevelUI>())
				{
					continue;
				}
				// Don't delete main camera
				if (obj.GetComponent<Camera>() && obj.GetComponent<Camera>() == Camera.main)
				{
					// Stop audio only
					if (obj.GetComponent<AudioSource>())
					{
						obj.GetComponent<AudioSource>().Stop();
					}
					continue;
				}
				Destroy(obj);
			}
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		print("destroying level done");
	}
	
	public void OnBombPlaced(GameObject bomb)
	{
		activeBombs.Add(bomb);
	}
	
	/// <summary>
	/// Removes and destroys the most recently placed bomb; with none placed it does nothing.
	/// </summary>
	public void OnBombRemoved()
	{
		if (activeBombs.Count >= 1)
		{
			Destroy(activeBombs[activeBombs.Count - 1]);
			activeBombs.RemoveAt(activeBombs.Count - 1);
		}
	}
	
	/// <summary>
	/// Top-trigger release sets off bombs. During slow motion the right weapon button raises speed
	/// and the left lowers it by 0.75 per real second within 0 to 1, moving the target vrTimescale
	/// too. Holding the trigger boosts speed at the same rate, floored at the target, without
	/// moving the target. On release, speed falls back at 1.5 per second: target 0.2 held one
	/// second reaches 0.95, then returns to 0.2 in 0.5 s.
	/// </summary>
	private void HandleVRInput()
	{
		// Bomb
		if (VRControllerTracker.GetTopTriggerUp()) { OnBomb(); }
		
		// Slow down
		if (timeSlider.gameObject.activeSelf)
		{
			// Slow down by charging top trigger
			if (VRControllerTracker.GetTopTriggerDown()) { vrTriggerDown = true; }
			if (VRControllerTracker.GetTopTriggerUp())   { vrTriggerDown = false; }
			
			// Change time scale with the weapon buttons on both remotes
			if (VRControllerTracker.GetWeaponLeftDown())  { vrTimeLeftDown = true; }
			if (VRControllerTracker.GetWeaponLeftUp())    { vrTimeLeftDown = false; }
			if (VRControllerTracker.GetWeaponRightDown()) { vrTimeRightDown = true; }
			if (VRControllerTracker.GetWeaponRightUp())   { vrTimeRightDown = false; }
			
			if (vrTimeRightDown)
			{
				// unscaledDeltaTime keeps the rate in real seconds even at speed 0.
				Time.timeScale = Mathf.Clamp(Time.timeScale + 0.75f * Time.unscaledDeltaTime, 0, 1);
				timeSlider.value = Time.timeScale;
				vrTimescale = Time.timeScale;
			}
			if (vrTimeLeftDown)
			{
				Time.timeScale = Mathf.Clamp(Time.timeScale - 0.75f * Time.unscaledDeltaTime, 0, 1);
				timeSlider.value = Time.timeScale;
				vrTimescale = Time.timeScale;
			}
			
			if (vrTriggerDown)
			{
				Time.timeScale = Mathf.Clamp(Time.timeScale + 0.75f * Time.unscaledDeltaTime, vrTimescale, 1);
				// Marks the coming slider write as not the player's choice.
				vrIgnoreTimeslider = true;
				timeSlider.value = Time.timeScale;
			}
			else if (Time.timeScale != vrTimescale) // Return to the defined time scale, fast reset
			{								
				Time.timeScale = Mathf.Clamp(Time.timeScale - 1.5f * Time.unscaledDeltaTime, vrTimescale, 1);
				vrIgnoreTimeslider = true;
				timeSlider.value = Time.timeScale;
			}
		}
	}
	
	/// <summary>
	/// Clears held buttons so a press from this slow motion does not carry into the next one.
	/// </summary>
	private void ResetVRInput()
	{
		// Clear inputs
		vrTriggerDown = false;
		vrTimeLeftDown = false;
		vrTimeRightDown = false;
	}
}
