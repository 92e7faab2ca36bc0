// Stand-in for the Unity engine's API (Unity is not on this machine): Toggle, flipped by a click. A change of isOn, from
// a click or from code, invokes onValueChanged; turning on a toggle of a group first turns the others off.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		bool isOnValue;

		public ToggleGroup group { get; set; }
		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

		public bool isOn
		{
			get { return isOnValue; }
			set
			{
				if (isOnValue == value)
					return;
				isOnValue = value;
				if (value && group != null && group.isActiveAndEnabled && IsActive())
					group.TurnOthersOff(this);
				onValueChanged.Invoke(value);
			}
		}

		internal override void Press()
		{
			if (!isOnValue || group == null || group.allowSwitchOff)
				isOn = !isOnValue;
		}
	}
}
