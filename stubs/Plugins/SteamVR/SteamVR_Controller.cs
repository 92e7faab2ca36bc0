// Stand-in for the SteamVR plugin's controller input: no headset here, so the host sets each device's state.
using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

public static class SteamVR_Controller
{
	static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();

	public static Device Input(int deviceIndex)
	{
		if (!devices.TryGetValue(deviceIndex, out Device device))
			devices[deviceIndex] = device = new Device();
		return device;
	}

	public class Device
	{
		readonly HashSet<EVRButtonId> pressed = new HashSet<EVRButtonId>();

		public bool hairTrigger;
		public Vector2 axis;

		public void SetPress(EVRButtonId button, bool down)
		{
			if (down)
				pressed.Add(button);
			else
				pressed.Remove(button);
		}

		public bool GetHairTrigger() { return hairTrigger; }
		public bool GetPress(EVRButtonId button) { return pressed.Contains(button); }
		/// <summary>
		/// This stub ignores the button and returns one shared axis; SteamVR reads the axis that
		/// each id names.
		/// </summary>
		public Vector2 GetAxis(EVRButtonId button = EVRButtonId.k_EButton_SteamVR_Touchpad) { return axis; }
	}
}
