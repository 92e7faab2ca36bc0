// Stand-in for the Standard Assets water: a tile of a water surface.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class WaterTile : MonoBehaviour
	{
	}
}
