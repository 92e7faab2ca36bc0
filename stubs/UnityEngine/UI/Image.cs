// Stand-in for the Unity engine's API (Unity is not on this machine): Image, a UI sprite that may be filled in part.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		float fillAmountValue = 1f;

		public Sprite sprite { get; set; }
		public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
	}
}
