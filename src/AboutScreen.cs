using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

#if UNITY_ANDROID || (UNITY_3_5_4 || UNITY_3_5_5 || UNITY_4_0)
using System.Linq;
#endif

[AddComponentMenu("GUI/About")]
public class AboutScreen : BaseScrollingGUI
{
	private static string FBPROFILEURL = "fb://profile/000000000000000";
	private static string FBPAGEURL = "http://www.facebook.com/examplegamepage";

	protected void Start()
	{
		BaseScrollingGUI.scrollPosition.y = 0;
	}	
	
	protected IEnumerator OpenFacebookPage()
    {
    	FacebookUtilsAndroid.OpenFacebookPage(FBPROFILEURL, FBPAGEURL);
        yield break;
    }
		
	protected void OnGUI()
	{
		GUI.skin = guiSkin;
		AutoScaleResolution();

		StylusTracker.UpdateTapCount(scale);
			
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, 50*scale), GUI.skin.GetStyle("TitleBackdrop"));
			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.Label("About", GetScaleStyle("MainTitle"));
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(Screen.width-70*scale, 5*scale, 60*scale, 40*scale));
			if (GUILayout.Button(GetIcon(0), GUILayout.Width(60*scale), GUILayout.Height(40*scale)) || backButtonPressed) 
			{
				backButtonPressed = false;			
				BaseScrollingGUI.scrollPosition.y = 0;
				SwitchGUI(titleScreen);
			}
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(0, 50*scale, Screen.width, Screen.height-50*scale));
		BaseScrollingGUI.scrollPosition = GUILayout.BeginScrollView(BaseScrollingGUI.scrollPosition);
		
		GUILayout.Space(40*scale);			
			GUILayout.Label("Disassembly 3D", GetScaleStyle("MainTitle"));
			GUILayout.Label("Ultimate Demolition", GetScaleStyle("MainTitle"));
			GUILayout.Label("Version 1.1.0.4");
			GUILayout.Label("Copyright © 2015-2016");
			GUILayout.Label("Alex Morgan");			
		GUILayout.Space(20*scale);
			GUILayout.Label("Design & Development", GetScaleStyle("MainTitle"));
			GUILayout.Label("Alex Morgan");
		GUILayout.Space(20*scale);		
			GUILayout.Label("Visit our Facebook page", GetScaleStyle("MainTitle"));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				if (GUILayout.Button(GetIcon(1), GUILayout.Width(60*scale), GUILayout.Height(40*scale)))
				{
					StartCoroutine(OpenFacebookPage());
				}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		GUILayout.Space(20*scale);		
			GUILayout.Label("Rate us", GetScaleStyle("MainTitle"));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				if (GUILayout.Button(GetIcon(2), GUILayout.Width(60*scale), GUILayout.Height(40*scale)))
				{
					Application.OpenURL("market://details?id=com.example.demolition3d");					
				}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		GUILayout.Space(20*scale);
			GUILayout.Label("More games in this series", GetScaleStyle("MainTitle"));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
				if (GUILayout.Button(GetIcon(3), GUILayout.Width(60*scale), GUILayout.Height(60*scale)))
				{
					Application.OpenURL("market://details?id=com.example.Disassembly3D");		
				}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();			
		GUILayout.Space(20*scale);
			GUILayout.Label("Attributions", GetScaleStyle("MainTitle"));
			GUILayout.Label("Fonts obtained from www.dafont.com");
			GUILayout.Label("Main theme: \"2014\" by Example Artist, licensed under CC BY-SA 4.0");
			GUILayout.Label("Samples from freesound.org: soundUser01, soundUser02, soundUser03, soundUser04, soundUser05, soundUser06, soundUser07, soundUser08, soundUser09, soundUser10, soundUser11, soundUser12, soundUser13, soundUser14, soundUser15, soundUser16, soundUser17, soundUser18, soundUser11, soundUser19, soundUser20, soundUser21, soundUser22, soundUser23, soundUser24, soundUser25, soundUser26, soundUser27, soundUser28, soundUser29, soundUser30, soundUser31, soundUser32, soundUser33, soundUser34, soundUser35, soundUser36, soundUser37, soundUser38, soundUser39, soundUser40");
		GUILayout.EndScrollView();
		GUILayout.EndArea();
    }
}
