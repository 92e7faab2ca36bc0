// Stand-in for the Unity engine's API (Unity is not on this machine): the UI's part of each frame, and what it shows.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	static partial class PlayerLoop
	{
		static partial void UiPass() { EventSystem.Process(); }

		static partial void ResetUi()
		{
			EventSystem.Clear();
			Canvas.ResetDefaultMaterial();
		}
	}

	public static partial class Host
	{
		// One line for each label, button, toggle and scrollbar, and each image filled in part.
		static partial void AddUiTexts(List<string> texts)
		{
			foreach (Behaviour b in UiScreen.Shown())
				switch (b)
				{
					case Text t when !string.IsNullOrEmpty(t.text):
						texts.Add(t.text);
						break;
					case Button _:
						texts.Add("[button] " + b.name);
						break;
					case Toggle t:
						texts.Add("[toggle] " + b.name + ": " + (t.isOn ? "on" : "off"));
						break;
					case Scrollbar s:
						texts.Add("[scrollbar] " + b.name + ": " + s.value.ToString("0.##", CultureInfo.InvariantCulture));
						break;
					case Image i when i.fillAmount < 1f:
						texts.Add(b.name + ": " + Mathf.RoundToInt(i.fillAmount * 100f) + "%");
						break;
				}
		}
	}
}
