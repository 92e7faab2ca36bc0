using UnityEngine;

// A segment of a part that may be dragged while selected even when VRMouseOrbit's target is another
// part; it is selected and deselected by the same messages as TouchAnim, without a highlight.
[AddComponentMenu("Objects/TouchAnimSegment")]
public class TouchAnimSegment : MonoBehaviour
{
	private bool selected;

	public bool GetSelected()
	{
		return selected;
	}

	public void OnSelected()
	{
		selected = true;
	}

	public void OnDeselected()
	{
		selected = false;
	}
}
