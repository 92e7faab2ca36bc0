// The settings screen (UnityEngine.UI) as a prefab: its toggles, slider and texts wired to SettingsUI as the editor wires them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class SettingsScreen
{
	/// <summary>
	/// Builds a new prefab on every call; Screens.Make calls it only when it builds the whole
	/// screen set.
	/// </summary>
	public static GameObject Make()
	{
		GameObject prefab = Host.Prefab("SettingsUI");
		// Replaces the root's Transform with a RectTransform before the Canvas is added.
		prefab.AddComponent<RectTransform>();
		prefab.AddComponent<Canvas>();
		var s = prefab.AddComponent<SettingsUI>();
		Transform root = prefab.transform;
		ToggleGroup modes = Ui("Modes", root, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
		ToggleGroup quality = Ui("Quality", root, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
		// Each toggle goes straight under the root; with a null group it stands on its own.
		Toggle Toggle(string name, ToggleGroup group, UnityEngine.Events.UnityAction changed)
		{
			var t = Ui(name, root, typeof(Toggle)).GetComponent<Toggle>();
			t.group = group;
			t.onValueChanged.AddListener(changed);
			return t;
		}
		GameObject Text(string name, string text)
		{
			GameObject go = Ui(name, root, typeof(Text));
			go.GetComponent<Text>().text = text;
			return go;
		}
		s.soundOnOffToggle = Toggle("Sound", null, s.OnSoundOnOff);
		s.guideDotsToggle = Toggle("Guide dots", null, s.OnGuideDots3D);
		s.showControlsHelpToggle = Toggle("Controls help", null, s.OnShowCameraLookHelp);
		s.focusOnSelectedToggle = Toggle("Focus on selected", null, s.OnFocusOnSelected);
		s.slowMotionText = Text("Slow motion", "").GetComponent<Text>();
		s.slowMotionBar = Ui("Slow motion bar", root, typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
		// New UI objects here keep their default place and size; only this bar is moved, to 200
		// units below the root's middle, at 400 by 40.
		var bar = (RectTransform)s.slowMotionBar.transform;
		bar.anchoredPosition = new Vector2(0f, -200f);
		bar.sizeDelta = new Vector2(400f, 40f);
		s.slowMotionBar.onValueChanged.AddListener(s.OnSlowMotion);
		// The five 3D modes share the modes group, so at most one of them is on at a time.
		s.wiggleToggle = Toggle("Wiggle", modes, s.OnWiggleToggle);
		s.crossEyeToggle = Toggle("Cross-eye", modes, s.OnCrossEyeToggle);
		s.parallelEyeToggle = Toggle("Parallel", modes, s.OnParallelEyeToggle);
		s.sbsToggle = Toggle("Side by side", modes, s.OnSBSToggle);
		s.vrToggle = Toggle("VR", modes, s.OnVRToggle);
		s.wiggleText = Text("Wiggle help", "3D by wiggling the view");
		s.crossEyeText = Text("Cross-eye help", "3D for cross-eyed viewing");
		s.parallelEyeText = Text("Parallel help", "3D for parallel viewing");
		s.sbsText = Text("Side by side help", "3D side by side for 3D screens");
		s.vrText = Text("VR help", "3D for a VR headset");
		s.guideDotsText = Text("Guide dots help", "Guide dots help you align the two views");
		// This is only a named empty object: the Low to Ultra toggles below are children of the
		// root, not of this panel.
		s.graphicsPanel = Ui("Graphics", root);
		// The four quality toggles share the quality group, so choosing one clears the others.
		s.graphicsLowToggle = Toggle("Low", quality, s.OnGraphicsLow);
		s.graphicsMediumToggle = Toggle("Medium", quality, s.OnGraphicsMedium);
		s.graphicsHighToggle = Toggle("High", quality, s.OnGraphicsHigh);
		s.graphicsUltraToggle = Toggle("Ultra", quality, s.OnGraphicsUltra);
		s.graphicsRestartText = Text("Restart note", "Restart the game to change the graphics").GetComponent<Text>();
		s.graphicsRestartText.gameObject.SetActive(false);
		s.restoreText = Text("Restore text", "Restore your purchases");
		s.restoreButton = Ui("Restore purchases", root, typeof(Button));
		s.restoreButton.GetComponent<Button>().onClick.AddListener(s.OnRestorePurchases);
		return prefab;
	}

	public static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		// The object is created with a RectTransform instead of a plain Transform, and SetParent
		// with false keeps its default local values; components are added in the order given.
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}
}
