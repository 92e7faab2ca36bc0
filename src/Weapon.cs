/*
 * Holds placement data for a weapon and reacts to two messages. OnBomb hides its aiming arrows,
 * and OnBombPlaced plays the placement sound and makes each active Disassemble in its hierarchy
 * visible and subject to out-of-bounds destruction.
 */
using UnityEngine;

[AddComponentMenu("Objects/Weapon")]
public class Weapon : MonoBehaviour {
	public string name;
	public float offset;//the distance between this weapon's base and the organic mesh center
	public Vector3 cameraOffsetDir;
	public AudioClip placementSound;
	public string productTag;
	public ItemPackImage[] previewImages;
	public GameObject[] aimingArrows;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void OnBomb() {
		foreach(GameObject arrow in aimingArrows) {
			// Arrows without a Renderer are skipped.
			if(arrow.GetComponent<Renderer>()) {
				arrow.GetComponent<Renderer>().enabled = false;
			}
		}
	}
	
	public void OnBombPlaced() {
		if(GetComponent<AudioSource>() && placementSound) {
			GetComponent<AudioSource>().PlayOneShot(placementSound);
		}
		foreach(Disassemble dis in GetComponentsInChildren<Disassemble>()) {
			dis.outOfBoundsDestroy = true;
			dis.GetComponent<Renderer>().enabled = true;
		}
	}
}
