// Stand-in for the Standard Assets water: marks a water surface.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class Water : MonoBehaviour
	{
	}
}
