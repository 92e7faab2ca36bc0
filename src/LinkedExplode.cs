/*
 * Relays an explosion: each non-null listener is activated, then sent OnExplode with the same
 * bomb.
 */
using UnityEngine;

public class LinkedExplode : MonoBehaviour {
	public GameObject[] listeners = new GameObject[]{};
	
	public void OnExplode(Bomb bomb){
		foreach(GameObject listener in listeners){
			if(listener){
				listener.SetActive(true);
				listener.SendMessage("OnExplode",bomb,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
