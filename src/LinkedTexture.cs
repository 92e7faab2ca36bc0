/*
 * Scrolls and tiles the texture of one material by each change in a linked angle or distance,
 * applying the same change to _BumpMap and _DetailAlbedoMap when the shader has them. The first
 * value only primes the tracking, and nothing moves while disassembled.
 */
using UnityEngine; 

public class LinkedTexture : MonoBehaviour {
	public LinkedMovementMode linkedMovementMode;
	public Vector2 linkedTranslationDirection;
	public Vector2 linkedScaleDirection;
	public int materialIndex;
	
	private bool init;
	private float prevangle;
	private float deltaangle;
	private Disassemble dis;
	
	protected void Start(){
		dis = GetComponent<Disassemble>();
	}

	public void OnLinkedRotation(float angle){
		if(linkedMovementMode==LinkedMovementMode.Rotation){
			DoLinkedMovement(angle);
		}
	}
	
	public void OnLinkedMovement(float dist){
		if(linkedMovementMode==LinkedMovementMode.Translation){
			DoLinkedMovement(dist);
		}
	}

	private void DoLinkedMovement(float angle){
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){return;}
		
		if(!init){
			prevangle = angle;
			init = true;
		}else{
			if(prevangle != angle){
				// deltaangle is cleared after every change, so the step is just the difference:
				// prevangle 10 and angle 12.5 with direction (0.1,0) add (0.25,0) to the offset.
				deltaangle += angle-prevangle;
				Vector2 deltaTranslate = deltaangle * linkedTranslationDirection;
				Vector2 deltaScale = deltaangle * linkedScaleDirection;
				if(linkedTranslationDirection!=Vector2.zero){
					GetComponent<Renderer>().materials[materialIndex].mainTextureOffset += deltaTranslate;
					SetPropertyOffset("_BumpMap", deltaTranslate);
					SetPropertyOffset("_DetailAlbedoMap", deltaTranslate);
				}
				if(linkedScaleDirection!=Vector2.zero){
					GetComponent<Renderer>().materials[materialIndex].mainTextureScale += deltaScale;
					SetPropertyScale("_BumpMap", deltaScale);
					SetPropertyScale("_DetailAlbedoMap", deltaScale);
				}
				deltaangle = 0;
				prevangle = angle;
			}
		}
	}
	
	private void SetPropertyOffset(string pname, Vector2 deltaTranslate){
		// Skips shaders without this texture property.
		if(GetComponent<Renderer>().materials[materialIndex].HasProperty(pname)){
		    Vector2 tempTranslate = GetComponent<Renderer>().materials[materialIndex].GetTextureOffset(pname);
			tempTranslate += deltaTranslate;
			GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(pname,tempTranslate);
		}
	}
	

	/// <summary>
	/// Additive like the offset: direction (0.2,0.2) and a change of -1 lower the tiling by 0.2 on
	/// each axis.
	/// </summary>
	private void SetPropertyScale(string pname, Vector2 deltaScale){
		if(GetComponent<Renderer>().materials[materialIndex].HasProperty(pname)){
		    Vector2 tempScale = GetComponent<Renderer>().materials[materialIndex].GetTextureScale(pname);
			tempScale += deltaScale;
			GetComponent<Renderer>().materials[materialIndex].SetTextureScale(pname,tempScale);
		}
	}
		
}
