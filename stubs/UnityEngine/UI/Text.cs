// Stand-in for the Unity engine's API (Unity is not on this machine): Text, a UI label.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}
}
