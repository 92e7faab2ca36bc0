// Stand-in for the Unity engine's API (Unity is not on this machine): GUISkin, the styles the controls use by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle[] customStyles = new GUIStyle[0];

		internal readonly GUIStyle label = new GUIStyle { name = "label", wordWrap = true };
		internal readonly GUIStyle button = new GUIStyle { name = "button" };
		internal readonly GUIStyle box = new GUIStyle { name = "box" };
		internal readonly GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		internal readonly GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		static readonly GUIStyle error = new GUIStyle { name = "StyleNotFoundError" };

		public GUIStyle GetStyle(string styleName)
		{
			// Only these five built-in styles are searched. Unity's skin also holds others, such
			// as textField, toggle and window; asking for those by name here logs the warning and
			// returns the error style.
			foreach (GUIStyle s in new[] { label, button, box, horizontalSlider, horizontalSliderThumb })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			foreach (GUIStyle s in customStyles)
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>"));
			return error;
		}
	}
}
