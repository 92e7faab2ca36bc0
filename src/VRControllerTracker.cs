using UnityEngine;

// The VR controllers as one input, read from the scene's SteamVRControllerTracker components while
// VR is on (Init) and silent while it is off (UnInit). The hair trigger is the touch: its phase and
// tap count are the first active controller's. The other buttons are the trackers' buttonTrackers
// of these names, held on any controller.
public static class VRControllerTracker
{
	const int topTrigger = 0, weaponLeft = 1, weaponRight = 2, weaponUp = 3, weaponDown = 4;
	private static readonly string[] buttonNames = { "TopTrigger", "WeaponLeft", "WeaponRight", "WeaponUp", "WeaponDown" };

	public static TouchPhase touchPhase = TouchPhase.Canceled;

	private static SteamVRControllerTracker[] trackers = new SteamVRControllerTracker[0];
	private static int tapCount;
	private static bool[] held = new bool[buttonNames.Length];
	private static bool[] heldBefore = new bool[buttonNames.Length];
	private static int lastUpdateFrame = -1;

	public static void Init()
	{
		trackers = Object.FindObjectsOfType<SteamVRControllerTracker>();
		Clear();
	}

	public static void UnInit()
	{
		trackers = new SteamVRControllerTracker[0];
		Clear();
	}

	// Takes this frame's state once, so every reader in a frame sees the same phase and button
	// changes; the getters take it too if nothing did yet.
	public static void UpdateTapCount(float scale)
	{
		if (Time.frameCount == lastUpdateFrame)
			return;
		lastUpdateFrame = Time.frameCount;

		touchPhase = TouchPhase.Canceled;
		tapCount = 0;
		for (int i = 0; i < held.Length; i++)
		{
			heldBefore[i] = held[i];
			held[i] = false;
		}
		foreach (SteamVRControllerTracker tracker in trackers)
		{
			if (!tracker)
				continue;
			if (touchPhase == TouchPhase.Canceled && tracker.IsValidTouchPhase())
			{
				touchPhase = tracker.touchPhase;
				tapCount = tracker.GetTapCount();
			}
			if (tracker.buttonTrackers == null)
				continue;
			foreach (SteamVRControllerTracker.SteamVRButtonTracker button in tracker.buttonTrackers)
			{
				int i = System.Array.IndexOf(buttonNames, button.buttonName);
				// buttonTime is the time the press began, and 0 while released.
				if (i >= 0 && button.buttonTime != 0)
					held[i] = true;
			}
		}
	}

	public static bool IsValidTouchPhase()
	{
		return touchPhase != TouchPhase.Canceled;
	}

	public static int GetTapCount()
	{
		return tapCount;
	}

	public static bool GetTopTriggerDown() { return Down(topTrigger); }
	public static bool GetTopTriggerUp() { return Up(topTrigger); }
	public static bool GetWeaponLeftDown() { return Down(weaponLeft); }
	public static bool GetWeaponLeftUp() { return Up(weaponLeft); }
	public static bool GetWeaponRightDown() { return Down(weaponRight); }
	public static bool GetWeaponRightUp() { return Up(weaponRight); }
	public static bool GetWeaponUpDown() { return Down(weaponUp); }
	public static bool GetWeaponDownDown() { return Down(weaponDown); }

	private static bool Down(int button)
	{
		UpdateTapCount(1f);
		return held[button] && !heldBefore[button];
	}

	private static bool Up(int button)
	{
		UpdateTapCount(1f);
		return !held[button] && heldBefore[button];
	}

	private static void Clear()
	{
		touchPhase = TouchPhase.Canceled;
		tapCount = 0;
		held = new bool[buttonNames.Length];
		heldBefore = new bool[buttonNames.Length];
		lastUpdateFrame = -1;
	}
}
