// Stand-in for the Unity engine's API (Unity is not on this machine): Graphic, a UI component that is drawn and that
// the pointer can lie over.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
	}
}
