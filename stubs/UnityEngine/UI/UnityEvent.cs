// Stand-in for the Unity engine's API (Unity is not on this machine): UnityEvent and UnityEvent<T0>.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }

		public void Invoke()
		{
			foreach (Delegate d in Calls())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }

		// A call that takes no argument, as the editor lets a scene set up (a toggle calling OnSoundOnOff()).
		public void AddListener(UnityAction call) { AddCall(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Calls())
				if (d is UnityAction<T0> action)
					action(arg0);
				else
					((UnityAction)d)();
		}
	}
}
