using UnityEngine;
using System.Collections.Generic;

// Tells a tap from a drag for each finger: a touch that ends soon after it began, without having
// moved far, is a tap.
public static class TouchTracker
{
	const float tapTime = 0.3f;		// seconds of real time
	const float tapDistance = 10f;	// pixels at GUI scale 1

	class Track
	{
		public float startTime;
		public Vector2 startPosition;
		public int startFrame;
		public bool moved;
	}

	private static Dictionary<int, Track> tracks = new Dictionary<int, Track>();
	private static float maxDistance = tapDistance;

	// Safe to call more than once a frame (from Update and OnGUI alike).
	public static void UpdateTapCount(float scale)
	{
		maxDistance = tapDistance * scale;
		List<int> fingers = new List<int>();
		foreach (Touch touch in Input.touches)
		{
			fingers.Add(touch.fingerId);
			Track track;
			if (touch.phase == TouchPhase.Began && (!tracks.TryGetValue(touch.fingerId, out track) || track.startFrame != Time.frameCount))
			{
				track = new Track();
				track.startTime = Time.realtimeSinceStartup;
				track.startPosition = touch.position;
				track.startFrame = Time.frameCount;
				tracks[touch.fingerId] = track;
			}
			else if (tracks.TryGetValue(touch.fingerId, out track) && Vector2.Distance(touch.position, track.startPosition) > maxDistance)
				track.moved = true;
		}
		foreach (int finger in new List<int>(tracks.Keys))
			if (!fingers.Contains(finger))
				tracks.Remove(finger);
	}

	// The first touch's count: 1 when it has just ended as a tap, 0 otherwise.
	public static int GetTapCount()
	{
		return Input.touchCount > 0 ? GetTapCount(Input.GetTouch(0)) : 0;
	}

	// A touch that began before the last Reset has no track and never counts as a tap.
	public static int GetTapCount(Touch touch)
	{
		Track track;
		if (touch.phase != TouchPhase.Ended || !tracks.TryGetValue(touch.fingerId, out track))
			return 0;
		if (track.moved || Vector2.Distance(touch.position, track.startPosition) > maxDistance)
			return 0;
		return Time.realtimeSinceStartup - track.startTime <= tapTime ? 1 : 0;
	}

	public static void Reset()
	{
		tracks.Clear();
	}
}
