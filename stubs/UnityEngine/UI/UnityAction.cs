// Stand-in for the Unity engine's API (Unity is not on this machine): UnityAction, the delegates a UnityEvent calls.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);
}
