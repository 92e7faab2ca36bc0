// Stand-in for the Unity engine's API (Unity is not on this machine): Input, answering from the state the host set
// (HostInput), taken at the start of each frame and compared with the previous frame's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// A second tap counts when it begins this soon (seconds) and this near (pixels) to where the last one ended.
		const float TapTime = 0.5f;
		const float TapDistance = 50f;
		// "Mouse X"/"Mouse Y" per pixel moved, "Mouse ScrollWheel" per scroll step.
		const float MouseAxisScale = 0.1f;

		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static Vector3 mouse, mouseBefore;
		static Vector2 scroll;
		static readonly List<Touch> touchList = new List<Touch>();
		static float lastTapTime = float.NegativeInfinity;
		static Vector2 lastTapPosition;
		static int lastTapCount;
		static bool axesReset;

		public static Gyroscope gyro { get; private set; } = new Gyroscope();

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector2 mouseScrollDelta { get { return scroll; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKey(KeyCode key) { return !axesReset && held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return GetKey(key) && !heldBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !axesReset && !held.Contains(key) && heldBefore.Contains(key); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		// An axis the host set answers its value; otherwise the mouse axes follow the mouse and the
		// movement axes follow the arrows and WASD, as Unity's default axes do.
		public static float GetAxis(string axisName)
		{
			if (axesReset)
				return 0f;
			if (HostInput.axes.TryGetValue(axisName, out float value))
				return value;
			switch (axisName)
			{
				case "Mouse X": return (mouse.x - mouseBefore.x) * MouseAxisScale;
				case "Mouse Y": return (mouse.y - mouseBefore.y) * MouseAxisScale;
				case "Mouse ScrollWheel": return scroll.y * MouseAxisScale;
				case "Horizontal": return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
			}
			return 0f;
		}

		static float KeyAxis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		// Axes and keys read as zero and up for the rest of this frame.
		public static void ResetInputAxes() { axesReset = true; }

		internal static void NewFrame()
		{
			axesReset = false;
			(heldBefore, held) = (held, heldBefore);
			held.Clear();
			foreach (string name in HostInput.keys)
				if (Enum.TryParse(name, true, out KeyCode key))
					held.Add(key);
			for (int i = 0; i < HostInput.mouseButtons.Length; i++)
				if (HostInput.mouseButtons[i])
					held.Add(KeyCode.Mouse0 + i);
			mouseBefore = mouse;
			mouse = HostInput.mousePosition;
			scroll = HostInput.mouseScrollDelta;
			HostInput.mouseScrollDelta = Vector2.zero;
			UpdateTouches();
		}

		static void UpdateTouches()
		{
			float now = Time.unscaledTime;
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			var seen = new HashSet<int>();
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				seen.Add(t.fingerId);
				t.deltaTime = Time.unscaledDeltaTime;
				if (HostInput.fingers.TryGetValue(t.fingerId, out Vector2 position))
				{
					t.deltaPosition = position - t.position;
					t.position = position;
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				else
				{
					t.deltaPosition = Vector2.zero;
					t.phase = TouchPhase.Ended;
					lastTapTime = now;
					lastTapPosition = t.position;
					lastTapCount = t.tapCount;
				}
				touchList[i] = t;
			}
			foreach (KeyValuePair<int, Vector2> finger in HostInput.fingers)
				if (!seen.Contains(finger.Key))
				{
					bool again = now - lastTapTime <= TapTime && Vector2.Distance(finger.Value, lastTapPosition) <= TapDistance;
					touchList.Add(new Touch
					{
						fingerId = finger.Key,
						position = finger.Value,
						deltaTime = Time.unscaledDeltaTime,
						tapCount = again ? lastTapCount + 1 : 1,
						phase = TouchPhase.Began
					});
				}
		}

		internal static void Reset()
		{
			HostInput.Clear();
			held.Clear();
			heldBefore.Clear();
			mouse = mouseBefore = Vector3.zero;
			scroll = Vector2.zero;
			touchList.Clear();
			lastTapTime = float.NegativeInfinity;
			axesReset = false;
			gyro = new Gyroscope();
			SystemInfo.supportsGyroscope = false;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}

	static partial class PlayerLoop
	{
		static partial void InputNewFrame() { Input.NewFrame(); }
		static partial void ResetInput() { Input.Reset(); }
	}
}
