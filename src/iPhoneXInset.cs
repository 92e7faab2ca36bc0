using UnityEngine;

[AddComponentMenu("UI/iPhoneXInset")]
public class iPhoneXInset : MonoBehaviour {

	// x,y insets that should be added to the left and top of the window.
	public Vector2 inset = new Vector2(25f,25f);
	/// <summary>
	/// The amount removed from the bar's size, double the 25 inset by default, which leaves equal
	/// margins on both sides.
	/// </summary>
	public Vector2 sizeDelta = new Vector2(50f,50f);

}
