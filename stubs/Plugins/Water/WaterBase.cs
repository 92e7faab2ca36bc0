// Stand-in for the Standard Assets water: the water surface's shared material.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class WaterBase : MonoBehaviour
	{
		public Material sharedMaterial;
	}
}
