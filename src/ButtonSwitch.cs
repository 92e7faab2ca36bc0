using UnityEngine;

[AddComponentMenu("Objects/ButtonSwitch")]
public class ButtonSwitch : MonoBehaviour
{
	public bool isOn;
	public bool canOn = true;

	public GameObject[] listeners = new GameObject[0];

	// A touch flips the switch, while it can be switched, and tells the listeners its new state.
	public void OnTouch()
	{
		if (!canOn)
		{
			return;
		}
		isOn = !isOn;
		foreach (GameObject listener in listeners)
		{
			if (listener)
			{
				listener.SendMessage("OnLinkedTouch", isOn, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
