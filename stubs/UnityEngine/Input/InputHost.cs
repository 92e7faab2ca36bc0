// Stand-in for the Unity engine's API (Unity is not on this machine): the host's input setters; Input sees each
// change from the start of the next frame.
using System;

namespace UnityEngine
{
	public static partial class Host
	{
		// keyName is a KeyCode name: "Escape", "B", "LeftArrow", ...
		public static void SetKey(string keyName, bool down)
		{
			string name = Enum.Parse<KeyCode>(keyName, true).ToString();
			if (down)
				HostInput.keys.Add(name);
			else
				HostInput.keys.Remove(name);
		}

		// Holds the key for that many frames, then releases it and runs one more frame, which sees it go up.
		public static void PressKey(string keyName, int frames = 1)
		{
			SetKey(keyName, true);
			Step(frames);
			SetKey(keyName, false);
			Step();
		}

		// Screen pixels, y up.
		public static void SetMousePosition(float x, float y) { HostInput.mousePosition = new Vector3(x, y, 0f); }

		public static void SetMouseButton(int button, bool down) { HostInput.mouseButtons[button] = down; }

		// The wheel's steps for the next frame only.
		public static void SetScroll(float y) { HostInput.mouseScrollDelta = new Vector2(0f, y); }

		public static void SetAxis(string name, float value) { HostInput.axes[name] = value; }

		// Puts a finger down at, or moves it to, that point (screen pixels, y up).
		public static void SetTouch(int fingerId, float x, float y) { HostInput.fingers[fingerId] = new Vector2(x, y); }

		public static void ReleaseTouch(int fingerId) { HostInput.fingers.Remove(fingerId); }

		// Gives the phone a gyroscope, turned to that attitude.
		public static void SetGyro(Quaternion attitude)
		{
			SystemInfo.supportsGyroscope = true;
			HostInput.gyroAttitude = attitude;
		}
	}
}
