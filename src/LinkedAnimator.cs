/*
 * Each frame sends var1 to every non-null listener as an OnLinkedAnimate message that needs no
 * receiver.
 */
using UnityEngine; 

public class LinkedAnimator : MonoBehaviour {

	public float var1;

	public GameObject[] listeners = new GameObject[]{};
	
	void Update(){
		foreach(GameObject g in listeners){
			if(g!=null){
				g.SendMessage("OnLinkedAnimate",var1,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
