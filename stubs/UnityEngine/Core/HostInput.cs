// Stand-in for the Unity engine's API (Unity is not on this machine): the input state the host sets for each frame,
// which Input answers from (and which an IMGUI click also presses).
using System.Collections.Generic;

namespace UnityEngine
{
	static class HostInput
	{
		// Keys held now, by KeyCode name ("A", "Escape", "Mouse0", ...).
		public static readonly HashSet<string> keys = new HashSet<string>();
		// Mouse position in screen pixels, y up, and buttons held (0 left, 1 right, 2 middle).
		public static Vector3 mousePosition;
		public static readonly bool[] mouseButtons = new bool[3];
		public static Vector2 mouseScrollDelta;
		// Axes by name ("Horizontal", "Mouse X", ...).
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// Fingers on the screen: id and position, y up; their phases are worked out frame by frame.
		public static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		public static Quaternion gyroAttitude = Quaternion.identity;

		public static void Clear()
		{
			keys.Clear();
			mousePosition = Vector3.zero;
			for (int i = 0; i < mouseButtons.Length; i++)
				mouseButtons[i] = false;
			mouseScrollDelta = Vector2.zero;
			axes.Clear();
			fingers.Clear();
			gyroAttitude = Quaternion.identity;
		}
	}
}
