// The game's art and sounds are missing: blank placeholder textures and short placeholder sounds, and the GUI skin
// with every style the screens ask for by name.
using UnityEngine;

public static class Art
{
	static readonly string[] scaledStyles = { "ButtonHighlight", "Font", "ItemPackBox", "MainTitle", "TimeSlider", "TimeSliderThumb" };
	static readonly string[] styles = { "BlackBackdrop", "BuyButton", "DialogBackdrop", "DimmedGray", "GrayBackdrop", "LabelShadow", "ProgressBarBox", "PromoTextBox", "SplashScreen", "TitleBackdrop", "TransparentButton", "WhiteGray" };

	public static GUISkin Skin()
	{
		var skin = new GUISkin { name = "GameSkin" };
		var list = new System.Collections.Generic.List<GUIStyle>();
		foreach (string name in scaledStyles)
			for (int scale = 1; scale <= 4; scale++)
				list.Add(new GUIStyle { name = name + "@" + scale + "x", fontSize = 12 * scale });
		foreach (string name in styles)
			list.Add(new GUIStyle { name = name, normal = new GUIStyleState { background = Texture(name) } });
		skin.customStyles = list.ToArray();
		return skin;
	}

	public static Texture2D Texture(string name) { return Resources.Load<Texture2D>(name); }

	public static AudioClip Sound(string name) { return Resources.Load<AudioClip>(name); }
}
