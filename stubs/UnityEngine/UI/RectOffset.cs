// Stand-in for the Unity engine's API (Unity is not on this machine): RectOffset, the padding of a layout group.
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}
}
