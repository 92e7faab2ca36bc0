/*
 * Shared base for immediate-mode GUI screens. It picks a scale step from 1 to 4 from the screen
 * size and loads icons and styles with a matching suffix. It also draws a loading dialog and a
 * busy spinner, starts async level loads, and swaps or stacks GUI prefabs. Callers such as
 * ControlGUI set GUI.skin before AutoScaleResolution, because the style lookups read the active
 * skin, then draw with GetIcon and GetScaleStyle. SwitchGUI replaces this object, while PushGUI
 * and PopGUI hide and later restore one earlier GUI through previousGui.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/BaseGUI")]
public class BaseGUI : MonoBehaviour {
	
	public GUISkin guiSkin;
	
	public float scale;
	
	/// <summary>
	/// Icon resource names; LoadScaleIcons fills iconTextures at the same indexes, so GetIcon(int)
	/// depends on this order.
	/// </summary>
	public string[] icons;
	
	public GameObject titleScreen;
	public GameObject settingsScreen;
	public GameObject helpScreen;
	public GameObject aboutScreen;
	public GameObject mainMenu;
	public GameObject itemPreview;
	
	/// <summary>
	/// The GUI object hidden by PushGUI on this component and reactivated by PopGUI.
	/// </summary>
	public GameObject previousGui;
	
	/// <summary>
	/// Scene name that LoadLevelCoroutine passes to the async load; it must be set before LoadLevel
	/// is called.
	/// </summary>
	protected string loadingLevel;
	
	protected Texture2D[] iconTextures;
	
	public Texture2D[] spinnerIcons;
	public Texture2D[] spinnerIcons2x;
	public Texture2D[] spinnerIcons4x;
	
	/// <summary>
	/// Draws a full-screen loading view with a bar whose fill is the inner box width times
	/// progress, truncated to whole pixels, so progress is expected in 0 to 1. At scale 2 the box
	/// is 240 by 20, a 4-pixel inset on each side leaves 232, and progress 0.5 fills 116.
	/// </summary>
	protected void DrawLoadingDialog(float progress){
		
		Texture2D whiteTexture = GUI.skin.GetStyle("WhiteGray").normal.background;
		
		GUIStyle titleBackdropStyle = GUI.skin.GetStyle("TitleBackdrop");
		
		if(Event.current.type == EventType.Repaint){
			Texture2D titleBackdropTexture = titleBackdropStyle.normal.background;
			// Texture coordinates running up to 25 × scale repeat the backdrop that many times in
			// each direction when its wrap mode repeats, instead of stretching one copy.
			GUI.DrawTextureWithTexCoords(new Rect(0.0f, 0.0f, Screen.width, Screen.height), 
			                             titleBackdropTexture, 
			                             new Rect(0.0f, 0.0f, 25.0f * scale, 25.0f * scale));
		}
		
		GUILayout.BeginArea(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();
		GUILayout.Label("Loading...", GetScaleStyle("MainTitle"));
		GUILayout.Space(10 * scale);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.Box(string.Empty, GUI.skin.GetStyle("ProgressBarBox"), GUILayout.Width(120 * scale), 
		              GUILayout.Height(10 * scale));
		
		// GetLastRect returns the box just laid out; it is shrunk by 2 × scale on each side so the
		// fill sits inside the border.
		Rect progressRect = GUILayoutUtility.GetLastRect();
		
		progressRect.xMin += 2 * scale;
		progressRect.yMin += 2 * scale;
		progressRect.xMax -= 2 * scale;
		progressRect.yMax -= 2 * scale;
		
		progressRect.width = (int)(progressRect.width * progress);
		
		GUI.DrawTexture(progressRect, whiteTexture);
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
	}
	
	/// <summary>
	/// Dims the screen and draws one spinner frame in the centre. Scale above 2 uses the 4x set, so
	/// scale 3 does too, and scale above 1 uses the 2x set. The index passes through all frames
	/// twice per second: with 8 frames at 1.3 s, 2·8·1.3 = 20.8, modulo 8 gives 4.8, so frame 4.
	/// </summary>
	protected void DrawProgressSpinner(){
		
		Texture2D[] spinnerTextures;
		
		if(scale > 2.0f){
			spinnerTextures = spinnerIcons4x;
		}else if(scale > 1.0f){
			spinnerTextures = spinnerIcons2x;
		}else{
			spinnerTextures = spinnerIcons;
		}
		
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), GUI.skin.GetStyle("DimmedGray").normal.background);
		
		int frame = (int)(2 * spinnerTextures.Length * Time.realtimeSinceStartup % spinnerTextures.Length);
		
		Texture2D spinnerTexture = spinnerTextures[frame];
		
		GUI.DrawTexture(new Rect((Screen.width / 2) - (spinnerTexture.width / 2), 
		                         (Screen.height / 2) - (spinnerTexture.height / 2), 
		                         spinnerTexture.width, spinnerTexture.height), 
		                spinnerTexture);
	}
	
	protected void LoadLevel(){
		
		StartCoroutine(LoadLevelCoroutine());
		
	}
	
	/// <summary>
	/// Waits for the end of the frame so the current frame is rendered before the load starts, then
	/// keeps the AsyncOperation in loadProgress, where other code can read its progress.
	/// </summary>
	IEnumerator LoadLevelCoroutine(){
		
		yield return new WaitForEndOfFrame();
		
		loadProgress = Application.LoadLevelAsync(loadingLevel);
		
		yield return loadProgress;
		
	}
	
	protected void PauseMusic(){
		
		// The leading slash limits the search to a root object with that name.
		GameObject musicPlayerObject = GameObject.Find("/MusicPlayer");
		
		if(!musicPlayerObject){
			print("Warning: MusicPlayer not found");
			return;
		}
		
		MusicPlayer musicPlayer = musicPlayerObject.GetComponent<MusicPlayer>();
		
		musicPlayer.Pause();
		
	}
	
	protected void ResumeMusic(){
		
		GameObject musicPlayerObject = GameObject.Find("/MusicPlayer");
		
		if(!musicPlayerObject){
			print("Warning: MusicPlayer not found");
			return;
		}
		
		MusicPlayer musicPlayer = musicPlayerObject.GetComponent<MusicPlayer>();
		
		musicPlayer.Play();
		
	}
	
	/// <summary>
	/// Destroys this gameobject and creates a new one to replace it. (Useful when switching screens)
	/// </summary>
	/// <param name='newGui'>
	/// The gameobject prefab to instantiate in its place.
	/// </param>
	protected void SwitchGUI(GameObject newGui){
		
		// Destroy takes effect at the end of the frame, so the rest of this method still runs.
		Destroy(this.gameObject);
		
		GameObject newObject = (GameObject)Instantiate(newGui, Vector3.zero, Quaternion.identity);
		
		// With DontRequireReceiver, objects without an InitGUI method are skipped silently.
		newObject.SendMessage("InitGUI", null, SendMessageOptions.DontRequireReceiver);
		
		// Starts unloading assets that no object references any more.
		Resources.UnloadUnusedAssets();
		
	}
	
	/// <summary>
	/// Hides oldGui and records it in this component's previousGui before creating newGui; with a
	/// null oldGui the new GUI is still created, but nothing is hidden or recorded.
	/// </summary>
	public void PushGUI(GameObject oldGui, GameObject newGui){
		
		if(oldGui){
			
			previousGui = oldGui;
			
			previousGui.SetActive(false);
		}
		
		GameObject newObject = (GameObject)Instantiate(newGui, Vector3.zero, Quaternion.identity);
		
		newObject.SendMessage("InitGUI", null, SendMessageOptions.DontRequireReceiver);
		
	}
	
	/// <summary>
	/// Acts only when previousGui is set: it destroys this object, reactivates the stored GUI and
	/// clears the field, so a second call does nothing.
	/// </summary>
	protected void PopGUI(){
		
		if(previousGui){
		
			Destroy(this.gameObject);
			
			previousGui.SetActive(true);
			
			previousGui = null;
		}
		
	}
	
	//Allows the GUI to scale with a changing resolution
	protected void AutoScaleResolution(){
		
		// Steps on the smaller screen side, so orientation does not matter: a 1080 × 1920 screen
		// gives 1080, over 800 but not 1200, so scale 3. Font and icons reload only when the step
		// changes, and GetScaleStyle reads GUI.skin, so the skin must already be active.
		int screenDim = Mathf.Min(Screen.width, Screen.height);
		
		if(screenDim > 1200){
			if(scale != 4){
				scale = 4.0f;
				guiSkin.font = GetScaleStyle("Font").font;
				LoadScaleIcons();
			}
		}else if(screenDim > 800){
			if(scale != 3){
				scale = 3.0f;
				guiSkin.font = GetScaleStyle("Font").font;
				LoadScaleIcons();
			}
		}else if(screenDim > 480){
			if(scale != 2){
				scale = 2.0f;
				guiSkin.font = GetScaleStyle("Font").font;
				LoadScaleIcons();
			}
		}else{
			if(scale != 1){
				scale = 1.0f;
				guiSkin.font = GetScaleStyle("Font").font;
				LoadScaleIcons();
			}
		}
		
		
	}
	
	/// <summary>
	/// No range check: an index outside icons, or a call before LoadScaleIcons has run, throws.
	/// </summary>
	protected Texture2D GetIcon(int index){
		return iconTextures[index];
	}
	
	/// <summary>
	/// Finds the icon index by string and calls GetIcon(int)
	/// </summary>
	/// <returns>
	/// The icon.
	/// </returns>
	/// <param name='name'>
	/// Icon name (corresponds to the name in the inspector)
	/// </param>
	protected Texture2D GetIcon(string name){
		
		// Exact, case-sensitive match where the first equal name wins; a missing name is logged
		// and yields null.
		for(int i = 0; i < icons.Length; i++){
			if(icons[i] == name){
				return GetIcon(i);
			}
		}
		
		print("icon "+name+" not found");
		
		return null;
	}
	
	/// <summary>
	/// Loads the scale icons for resolution-independence.
	/// </summary>
	protected void LoadScaleIcons(){
		
		string scaleStr = GetScaleStr();
		
		// A new array is built on each call, so the previous scale's textures are no longer held
		// here; a name with no matching Texture2D resource leaves a null entry.
		iconTextures = new Texture2D[icons.Length];
		
		for(int i = 0; i < icons.Length; i++){
			iconTextures[i] = Resources.Load(icons[i]+scaleStr) as Texture2D;
		}
		
	}
	
	protected string GetScaleStr(){
		
		// Uses the same thresholds as GetScaleStyle, except that scale 1 gets no suffix here while
		// styles use @1x.
		if(scale > 3){
			return "@4x";
		}else if(scale > 2){
			return "@3x";
		}else if(scale > 1){
			return "@2x";
		}else{
			return string.Empty;
		}
		
	}
	
	protected GUIStyle GetScaleStyle(string styleName){
		
		if(scale > 3){
			return GUI.skin.GetStyle(styleName+"@4x");
		}else if(scale > 2){
			return GUI.skin.GetStyle(styleName+"@3x");
		}else if(scale > 1){
			return GUI.skin.GetStyle(styleName+"@2x");
		}else{
			return GUI.skin.GetStyle(styleName+"@1x");
		}
	}
	
	/// <summary>
	/// Fixes a flaw in Unity's GUI where it doesn't cancel button presses if there is more than one finger touching. Should be called
	/// after executing the button.
	/// </summary>
	/// <returns>
	/// The button click.
	/// </returns>
	/// <param name='baseRect'>
	/// Base rect of the GUILayout.BeginArea code or whatever you used to reposition the GUI.
	/// </param>
	/// <param name='pressed'>
	/// Pressed result of GUILayout.Button or whatever.
	/// </param>
	protected bool ProcessButtonClick(Rect baseRect, ref bool pressed){
		
		// With more than one finger down, a press reported by the layout button is discarded
		// first.
		if(Input.touchCount > 1){
			pressed = false;
		}
		
		if(Event.current.type == EventType.Repaint){
			
			// The last layout rect is real only during Repaint; adding baseRect moves it from area
			// space to screen space.
			Rect buttonRect = GUILayoutUtility.GetLastRect();
			
			buttonRect.Set(baseRect.x + buttonRect.x, baseRect.y + buttonRect.y, buttonRect.width, buttonRect.height);
			
			// With exactly two touches, a touch that ended this frame as a single tap counts as a
			// press when it lies in the button; y is flipped because touch origin is bottom-left
			// and GUI origin top-left. If both touches end, touch 1 decides.
			if(Input.touchCount == 2){
				
				if(Input.GetTouch(0).phase == TouchPhase.Ended && TouchTracker.GetTapCount(Input.GetTouch(0)) == 1){
					pressed = buttonRect.Contains(new Vector3(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y, 0.0f));
				}
				
				if(Input.GetTouch(1).phase == TouchPhase.Ended && TouchTracker.GetTapCount(Input.GetTouch(1)) == 1){
					pressed = buttonRect.Contains(new Vector3(Input.GetTouch(1).position.x, Screen.height - Input.GetTouch(1).position.y, 0.0f));
				}
				
			}
			
		}
		
		return pressed;
	}
	
	/// <summary>
	/// Set by LoadLevelCoroutine; null until a load starts.
	/// </summary>
	protected AsyncOperation loadProgress;
	
	public BaseGUI[] subGUIs;
	
	/// <summary>
	/// Set by BaseScrollingGUI.Update when Escape is released.
	/// </summary>
	protected bool backButtonPressed;
	
}
