using UnityEngine;

// A part with hit points left is spared by blasts; taking it off by hand zeroes them.
public class HitPoints : MonoBehaviour
{
	public float hitPoints;
}
