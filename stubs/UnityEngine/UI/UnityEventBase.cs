// Stand-in for the Unity engine's API (Unity is not on this machine): UnityEventBase, the listener list of a UnityEvent.
// The listeners also stand for the calls a scene sets up in the editor, so Instantiate copies them, and a listener
// bound to an object of the copied tree calls that object's copy. A listener on a destroyed object is skipped.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract class UnityEventBase
	{
		[Serializable]
		class Listener
		{
			public Object target;
			public Delegate call;
		}

		List<Listener> listeners = new List<Listener>();

		protected void AddCall(Delegate call)
		{
			listeners.Add(new Listener { target = call.Target as Object, call = call });
		}

		static Delegate Bound(Listener l)
		{
			if (!ReferenceEquals(l.target, null) && !ReferenceEquals(l.target, l.call.Target))
				l.call = Delegate.CreateDelegate(l.call.GetType(), l.target, l.call.Method);
			return l.call;
		}

		// The listeners to call now, in the order they were added.
		protected List<Delegate> Calls()
		{
			var calls = new List<Delegate>();
			foreach (Listener l in listeners)
				if (ReferenceEquals(l.target, null) || l.target != null)
					calls.Add(Bound(l));
			return calls;
		}
	}
}
