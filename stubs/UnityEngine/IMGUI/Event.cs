// Stand-in for the Unity engine's API (Unity is not on this machine): Event, the IMGUI event OnGUI is handling.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		Repaint = 7,
		Layout = 8,
		Used = 12
	}

	public class Event
	{
		public static Event current { get; internal set; }

		public EventType type { get; internal set; }

		// Where the mouse is, in screen pixels with y down.
		internal Vector2 screenMouse;

		internal void Use() { type = EventType.Used; }
	}
}
