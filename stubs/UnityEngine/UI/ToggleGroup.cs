// Stand-in for the Unity engine's API (Unity is not on this machine): ToggleGroup, of whose active toggles one at most is on.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff { get; set; }

		internal void TurnOthersOff(Toggle on)
		{
			foreach (Toggle t in FindObjectsOfType<Toggle>())
				if (t != on && t.group == this && t.IsActive())
					t.isOn = false;
		}
	}
}
