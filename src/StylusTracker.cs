using UnityEngine;

// The mouse (or a stylus) as a single touch while no finger touches the screen, with the same tap
// rule as TouchTracker. Began and Ended each last one frame; Canceled means idle.
public static class StylusTracker
{
	const float tapTime = 0.3f;		// seconds of real time
	const float tapDistance = 10f;	// pixels at GUI scale 1

	public static TouchPhase touchPhase = TouchPhase.Canceled;

	private static int tapCount;
	private static float tapTime0;
	private static Vector3 startPosition;
	private static bool moved;
	private static int lastUpdateFrame = -1;

	// Safe to call more than once a frame (from Update and OnGUI alike): the phase moves on once a
	// frame, and the button is read the same way each time.
	public static void UpdateTapCount(float scale)
	{
		if (Time.frameCount != lastUpdateFrame)
		{
			lastUpdateFrame = Time.frameCount;
			if (touchPhase == TouchPhase.Ended)
				Reset();
			else if (touchPhase == TouchPhase.Began)
				touchPhase = TouchPhase.Moved;
		}

		// A finger takes over from the mouse; what the mouse was doing is dropped.
		if (Input.touchCount > 0)
		{
			Reset();
			return;
		}

		bool down = Input.GetMouseButton(0);
		if (touchPhase == TouchPhase.Canceled)
		{
			if (down)
			{
				touchPhase = TouchPhase.Began;
				tapCount = 0;
				tapTime0 = Time.realtimeSinceStartup;
				startPosition = Input.mousePosition;
				moved = false;
			}
		}
		else if (touchPhase != TouchPhase.Ended)
		{
			if (Vector3.Distance(Input.mousePosition, startPosition) > tapDistance * scale)
				moved = true;
			if (!down)
			{
				touchPhase = TouchPhase.Ended;
				tapCount = (!moved && Time.realtimeSinceStartup - tapTime0 <= tapTime) ? 1 : 0;
			}
		}
	}

	public static int GetTapCount()
	{
		return tapCount;
	}

	public static bool IsValidTouchPhase()
	{
		return touchPhase != TouchPhase.Canceled;
	}

	public static void Reset()
	{
		tapCount = 0;
		touchPhase = TouchPhase.Canceled;
	}
}
