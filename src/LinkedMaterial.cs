/*
 * On a linked disassembly, puts setMaterial at materialIndex through TouchAnim or TouchAnimLinked
 * when either is present, else on the Renderer directly.
 */
using UnityEngine; 

public class LinkedMaterial : MonoBehaviour {
	
	public int materialIndex;
	public Material setMaterial;
	
	void Start () {
	
	}
	
	public void OnLinkedDisassemble(){
		RefreshTouchAnim(this.gameObject, materialIndex, setMaterial);
	}
	
	private void RefreshTouchAnim(GameObject go, int materialIndex, Material mat){
		TouchAnim ta = go.GetComponent<TouchAnim>();
		TouchAnimLinked talink = go.GetComponent<TouchAnimLinked>();
		if(talink||ta){
			if(ta){ta.RefreshMaterials(materialIndex, mat);}
			if(talink){talink.RefreshMaterials(materialIndex, mat);}
		}else{
			// materials returns a copy, so the edited array is assigned back.
			Material[] mats = GetComponent<Renderer>().materials;
			mats[materialIndex]= mat;
			GetComponent<Renderer>().materials = mats;
		}
	}
}
