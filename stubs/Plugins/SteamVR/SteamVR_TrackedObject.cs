// Stand-in for the SteamVR plugin's tracked object: which tracked device this object follows.
using UnityEngine;

public class SteamVR_TrackedObject : MonoBehaviour
{
	public enum EIndex { None = -1, Hmd, Device1, Device2, Device3, Device4 }

	public EIndex index;
}
