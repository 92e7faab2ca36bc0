// Stand-in for the Unity engine's API (Unity is not on this machine): AspectRatioFitter, which holds its ratio.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class AspectRatioFitter : UIBehaviour
	{
		public float aspectRatio { get; set; } = 1f;
	}
}
