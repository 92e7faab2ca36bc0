// Stand-in for the Unity engine's API (Unity is not on this machine): RectOffset, the padding of a layout group.
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int right { get; set; }
	}
}
