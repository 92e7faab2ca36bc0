/*
 * On-screen control pad drawn as a sub-GUI: a toggle button slides open a panel of arrow buttons
 * and paired extra buttons, each reporting how long it has been held. Update animates the panel
 * height. OnSubGUI lays the panel out, adds its rectangles to the caller's lists and checks each
 * button with ProcessArrowButton on Repaint. That method sends On plus the button name, such as
 * OnForwardArrow, to every listener with the seconds held, or 0 when released. It returns the
 * start time, which the caller keeps for the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("GUI/ControlGUI")]
public class ControlGUI : BaseGUI, SubGUI {

	public GameObject[] listeners;

	public bool hideLeftButton;
	public bool hideRightButton;
	
	[System.Serializable]
	public class MiscButton{
		public string buttonName;
		public KeyCode buttonKeyCode;
		/// <summary>
		/// Start time of the current hold, or 0; it is kept on the MiscButton object in the array,
		/// so it survives between frames.
		/// </summary>
		public float buttonTime;
	}
	
	public MiscButton[] miscButtons;
	
	/// <summary>
	/// Panel height in unscaled units; OnSubGUI multiplies it by scale.
	/// </summary>
	private int buttonMenuHeight = 0;
	
	private bool buttonMenuOpening;
	
	private float forwardTime = 0;
	private float backTime = 0;
	private float rightTime = 0;
	private float leftTime = 0;
	
	protected void Update(){
		
		// 80 units plus 32 for each row of two extra buttons: 3 extra buttons need 2 rows, giving
		// 144.
		int targetMenuHeight = 80 + (32 * Mathf.CeilToInt((float)miscButtons.Length / 2.0f));
		
		if(buttonMenuHeight < targetMenuHeight && buttonMenuOpening){
			
			// Grows by 2000 units per second of deltaTime divided by timeScale, so the speed does
			// not change with slow motion; with timeScale 0 it adds 2000 per frame and the clamp
			// below finishes at once.
			buttonMenuHeight += (int)(2000.0f * (Time.timeScale == 0 ? 1 : Time.deltaTime / Time.timeScale));
			
			if(buttonMenuHeight > targetMenuHeight){
				buttonMenuHeight = targetMenuHeight;
			}
			
		}else if(buttonMenuHeight > 0 && !buttonMenuOpening){
			
			buttonMenuHeight -= (int)(2000.0f * (Time.timeScale == 0 ? 1 : Time.deltaTime / Time.timeScale));
			
			if(buttonMenuHeight < 0){
				buttonMenuHeight = 0;
			}
		}
		
	}
	
	public void OnSubGUI(BaseGUI parent, List<Rect> guiRects, List<Rect> deadRects, params SubGUIOption[] options){
		
		// A lower GUI.depth draws on top, so GUI code with depth below 1 covers this pad.
		GUI.depth = 1;
		
		// GUI.skin is set before AutoScaleResolution because its style lookups read the active
		// skin.
		GUI.skin = guiSkin;
		
		AutoScaleResolution();
		
		Rect scaleRect;
		
		// Mouse position with y flipped into GUI space, used by every hold test below.
		Vector3 screenPosInv = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0);
		
		guiRects.Add(new Rect(10 * scale, 25 * scale, 60 * scale, 40 * scale));
			
		GUILayout.BeginArea(new Rect(10 * scale, 25 * scale, 60 * scale, 40 * scale));
			
		// Icon 0 shows while the panel has any height and icon 1 when it is fully closed; a click
		// only reverses the animation direction.
		if(GUILayout.Button(GetIcon(buttonMenuHeight > 0 ? 0 : 1), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale))){
			buttonMenuOpening = !buttonMenuOpening;
		}
		
		GUILayout.EndArea();
			
		// Listed as both a GUI area and a dead area for the caller; at height 0 the rect is empty.
		Rect buttonMenuRect = new Rect(10 * scale, 70 * scale, 120 * scale, buttonMenuHeight * scale);
		
		guiRects.Add(buttonMenuRect);
		deadRects.Add(buttonMenuRect);
			
		GUILayout.BeginArea(buttonMenuRect);
		
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		
		if(!hideLeftButton){
			
			GUILayout.BeginVertical();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.Button(GetIcon(4), GUILayout.Width(30 * scale), GUILayout.Height(30 * scale));
			
			// Layout rects are valid only during Repaint, so holds are checked once per repaint;
			// adding the panel origin gives screen coordinates.
			if(Event.current.type == EventType.Repaint){
				
				scaleRect = GUILayoutUtility.GetLastRect();
				
				scaleRect.Set(buttonMenuRect.x + scaleRect.x, buttonMenuRect.y + scaleRect.y, scaleRect.width, scaleRect.height);

				leftTime = ProcessArrowButton("LeftArrow", KeyCode.LeftArrow, scaleRect, leftTime, screenPosInv);
				// HorizontalArrow reports a signed time: negative while left is held and positive
				// while right is held. The start mark is mirrored about now, so the time sent is
				// the time held, negated. The right button sends it only while left is not held.
				ProcessArrowButton("HorizontalArrow", KeyCode.LeftArrow, scaleRect, 2 * Time.time - leftTime, screenPosInv);
			}
			
			GUILayout.FlexibleSpace();
		
			GUILayout.EndVertical();
			
		}
		
		GUILayout.Space(5 * scale);
		
		GUILayout.BeginVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.Button(GetIcon(2), GUILayout.Width(30 * scale), GUILayout.Height(30 * scale));
		
		if(Event.current.type == EventType.Repaint){
			scaleRect = GUILayoutUtility.GetLastRect();
			
			scaleRect.Set(buttonMenuRect.x + scaleRect.x, buttonMenuRect.y + scaleRect.y, scaleRect.width, scaleRect.height);

			forwardTime = ProcessArrowButton("ForwardArrow", KeyCode.UpArrow, scaleRect, forwardTime, screenPosInv);
		}
			
		GUILayout.Space(5 * scale);
		
		GUILayout.Button(GetIcon(3), GUILayout.Width(30 * scale), GUILayout.Height(30 * scale));
		
		if(Event.current.type == EventType.Repaint){
			
			scaleRect = GUILayoutUtility.GetLastRect();
			
			scaleRect.Set(buttonMenuRect.x + scaleRect.x, buttonMenuRect.y + scaleRect.y, scaleRect.width, scaleRect.height);
			
			backTime = ProcessArrowButton("BackArrow", KeyCode.DownArrow, scaleRect, backTime, screenPosInv);
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		if(!hideRightButton){
			
			GUILayout.Space(5 * scale);
			
			GUILayout.BeginVertical();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.Button(GetIcon(5), GUILayout.Width(30 * scale), GUILayout.Height(30 * scale));
			
			if(Event.current.type == EventType.Repaint){
				
				scaleRect = GUILayoutUtility.GetLastRect();
				
				scaleRect.Set(buttonMenuRect.x + scaleRect.x, buttonMenuRect.y + scaleRect.y, scaleRect.width, scaleRect.height);

				rightTime = ProcessArrowButton("RightArrow", KeyCode.RightArrow, scaleRect, rightTime, screenPosInv);
				// When left is held and right is not, skipping this call keeps the negative
				// HorizontalArrow value from being followed by a 0; when both are held, listeners
				// get the right value last. With the left button hidden, leftTime stays 0, so this
				// call always runs.
				if(rightTime != 0 || leftTime == 0){
					ProcessArrowButton("HorizontalArrow", KeyCode.RightArrow, scaleRect, rightTime, screenPosInv);
				}
			}
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndVertical();
			
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		// Extra buttons go two to a row, 50 by 30 each; an odd last button sits alone.
		for(int i = 0; i < miscButtons.Length; i+=2){
			
			GUILayout.BeginHorizontal();
			
			for(int j = i; j < i + 2 && j < miscButtons.Length; j++){
				
				MiscButton miscButton = miscButtons[j];
				
				GUILayout.Button(miscButton.buttonName, GUILayout.Width(50 * scale), GUILayout.Height(30 * scale));
				
				if(Event.current.type == EventType.Repaint){
					
					scaleRect = GUILayoutUtility.GetLastRect();
			
					scaleRect.Set(buttonMenuRect.x + scaleRect.x, buttonMenuRect.y + scaleRect.y, scaleRect.width, scaleRect.height);
					
					miscButton.buttonTime = ProcessArrowButton(miscButton.buttonName, miscButton.buttonKeyCode, scaleRect, 
					                                           miscButton.buttonTime, screenPosInv);
				}
				
				GUILayout.Space(2 * scale);
				
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.Space(2 * scale);
			
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
	}
	
	/// <summary>
	/// The touch test needs the panel opening and one touch or a valid stylus phase inside the
	/// rect, but the key test stands alone, so key holds work with the panel closed. On the first
	/// held frame it stores the start time and sends 0; later frames send the seconds since then,
	/// such as 0.75 for a press at 2.0 seen at 2.75. Otherwise it stores and sends 0.
	/// </summary>
	private float ProcessArrowButton(string arrowName, KeyCode arrowCode, Rect buttonRect, float buttonTime, Vector3 screenPosInv){
		
		if(buttonMenuOpening && ((Input.touchCount == 1 || StylusTracker.IsValidTouchPhase()) &&
		                         buttonRect.Contains(screenPosInv)) || Input.GetKey(arrowCode)){
				if(buttonTime == 0){
					buttonTime = Time.time;
				}
				
				foreach(GameObject listener in listeners){
					listener.SendMessage("On"+arrowName, Time.time - buttonTime, SendMessageOptions.DontRequireReceiver);
				}
				
			}else{
				buttonTime = 0;
				
				foreach(GameObject listener in listeners){	
					listener.SendMessage("On"+arrowName, buttonTime, SendMessageOptions.DontRequireReceiver);
				}
			}
		
		return buttonTime;
	}
	
}
