/*
 * Serializable plain class that pairs an icon index and an offset with a bomb object.
 */
using UnityEngine;

[AddComponentMenu("GUI/LevelGUI")]
[System.Serializable]
public class BombPrefab
{	
	public int iconIdx;	
	public float offset;
	public GameObject bomb;
}
