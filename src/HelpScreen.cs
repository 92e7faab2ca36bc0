using UnityEngine;

/// <summary>
/// Adds this screen to the GUI/Help entry of the component menu so it can be attached from the
/// editor.
/// </summary>
[AddComponentMenu("GUI/Help")]
public class HelpScreen : BaseScrollingGUI
{
	/// <summary>
	/// Opening the screen always starts the help page at its top, whatever offset another screen
	/// left behind.
	/// </summary>
	protected void Start()
	{
		//Resets scroll position back to the top
		BaseScrollingGUI.scrollPosition.y = 0;
	}

	//The body of a GUI screen is defined by using the OnGUI() function
	protected void OnGUI()
	{
		//Sets the GUI skin used
		GUI.skin = guiSkin;
		
		// Must run before any scaled rect or style is built below, since every size here
		// multiplies by scale.
		AutoScaleResolution();

		//Updates tap count logic so we can distinguish between a tap and a double tap
		StylusTracker.UpdateTapCount(scale);

		//Create backdrop for title area
		GUILayout.BeginArea (new Rect (0, 0, Screen.width,  50f *scale), GUI.skin.GetStyle("TitleBackdrop"));
		
		//Begin a vertical layout
		GUILayout.BeginVertical();
		
			//Define some spacing at the top so the Label is centered nicely
			GUILayout.FlexibleSpace();
	
			//Display title
			GUILayout.Label("Help", GetScaleStyle("MainTitle"));
			
			//Define some spacing at the bottom so the Label is centered nicely
			GUILayout.FlexibleSpace();
	
		//End the vertical layout we began earlier
		GUILayout.EndVertical();
		
		//Closing tag for area we began earlier
		GUILayout.EndArea();
		
		//##################
		// BACK BUTTON AREA
		//##################

		//To make clean alignments, all buttons will be placed in special "area"
		//Each layout group belongs inside a Area, thus defining the start and end of the layout
		//First, set up a new area where we place the back button
		GUILayout.BeginArea(new Rect (Screen.width - (70f *scale), 5f *scale, (60f *scale), (40f *scale)));

		//Back button was pressed
		if(GUILayout.Button(GetIcon(0), GUILayout.Width((60f *scale)),  GUILayout.Height((40f *scale)))|| backButtonPressed){
			
			// Clear the flag so a queued back press fires only once and does not switch screens
			// again on the next OnGUI pass.
			backButtonPressed = false;
		
			//Resets scroll position back to the top
			BaseScrollingGUI.scrollPosition.y = 0;
			
			// Scroll is reset before switching because scrollPosition is shared through
			// BaseScrollingGUI, so the next scrolling screen would otherwise open partway down.
			SwitchGUI(titleScreen);
		
		} //End Back button
   
   		//End of GUI area begun earlier
   		GUILayout.EndArea();


		//##################
		// CONTENT BODY
		//##################
		
		GUILayout.BeginArea (new Rect (0 ,50f *scale, Screen.width, (Screen.height -50f*scale)));  
		// The returned value must be stored back each frame; IMGUI keeps no scroll state of its
		// own, and dropping it freezes the view at its old offset.
		scrollPosition = GUILayout.BeginScrollView (scrollPosition);
		
		// The wider first gap keeps the first heading clear of the title bar; later sections use
		// 20 scaled units.
		GUILayout.Space((40f *scale));
	  	GUILayout.Label(new GUIContent("How to Play", GetIcon(5)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Demolish the entire building using the tools and weapons at your disposal."); 
	  	GUILayout.Label("Each part that is demolished scores points. The bigger or more complex the part, the more points it scores."); 
	  	GUILayout.Label("Once all parts are demolished, the level is complete."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Walking", GetIcon(6)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Pressing the arrows of this icon lets you walk. Touch drag the screen with your other hand to look around. Tap the icon center to jump."); 
	  	GUILayout.Label("If you are using a mouse and keyboard, use W,A,S,D to move. Hold down the left mouse button and move the mouse to look around. Press Space to jump."); 
	  	
	  	GUILayout.Space((20f *scale));
	  	GUILayout.BeginHorizontal();
	  		GUILayout.FlexibleSpace();
		  	// Walking and flying share one control, so both icons sit side by side on one centred
		  	// row, with flexible space on each side.
		  	GUILayout.Label(GetIcon(12), GetScaleStyle("MainTitle"));
		  	GUILayout.Label(new GUIContent("Flying", GetIcon(13)), GetScaleStyle("MainTitle"));
		  	GUILayout.FlexibleSpace();
	  	GUILayout.EndHorizontal();
		// This text must stay in line with how StylusTracker counts taps, since a double tap is
		// what toggles flying.
		GUILayout.Label("Double tap the icon center to toggle between walking mode and flying mode. In flying mode, touch and drag the center globe to fly vertically up/down. Use the arrows to fly forward/backward/left/right."); 
		GUILayout.Label("If you are using a mouse and keyboard, double tap Space to toggle between walking mode and flying mode. In flying mode, use Q and E, or LeftShift and Space to fly vertically up/down. Use W,A,S,D to fly forward/backward/left/right."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Eye", GetIcon(7)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("In this mode, feel free to explore and admire the architectural beauty without destroying anything."); 
	  	
	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Hand", GetIcon(8)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("In this mode, you can manipulate and open doors and windows and other parts, as well as demolish and move parts."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Explosives", GetIcon(9)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Place bombs and other explosives by tapping a surface."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Weapons", GetIcon(10)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Place mounted weapons by tapping a surface. You can adjust the aim by pressing and dragging the rotation arrows after it is placed."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Undo", GetIcon(11)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Removes the last placed weapon."); 

	  	GUILayout.Space((20f *scale));
	  	// Icon 0 is the same texture used for the real back button above, so the page shows
	  	// exactly what the player sees.
	  	GUILayout.Label(new GUIContent("Back", GetIcon(0)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Pressing this navigates you back to the previous screen."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("3D Mode", GetIcon(1)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Pressing this enables stereoscopic 3D mode based on the 3D viewing method you selected in Settings."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Screenshot", GetIcon(2)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Pressing this takes a screenshot of the scene. You can save it to your Photo Album or share it."); 

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Explode", GetIcon(3)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("Pressing this explodes all bombs and fires all weapons. Slow motion is automatically activated.");
	  	GUILayout.Label("You must place at least one bomb or weapon to use this button.");

	  	GUILayout.Space((20f *scale));
	  	GUILayout.Label(new GUIContent("Slow Motion", GetIcon(4)), GetScaleStyle("MainTitle"));
	  	GUILayout.Label("In explode mode you can slow down or stop time by sliding this slider."); 


	  	//End the scrolling content area
		GUILayout.EndScrollView();
		// Each Begin call needs its End in reverse order; a missing pair breaks IMGUI layout for
		// the whole frame.
		GUILayout.EndArea();
	}
}
