/*
 * Counts clamps down from count: each OnClampOpen or non-assembled linked state takes one, each
 * OnClampClose adds one back. At zero every joint is destroyed and the Disassemble is taken apart
 * after the next physics step; later calls are ignored. With count 2, open, close, open leaves 1,
 * and one more open disconnects.
 */
using UnityEngine; 
using System.Collections;

public class LinkedJoint : MonoBehaviour {
	public Joint[] joints;
	public int count = 2;
	private bool isDisconnected;

	//called by Assemble
	public void OnClampOpen(){
		if(isDisconnected){return;}
		if(count>0){
			print ("clamp open");
			count--;
			if(count==0){
				isDisconnected = true;
				foreach(Joint j in joints){
					Destroy(j);
				}
				joints = new Joint[]{};
				StartCoroutine(DoDisassemble());
			}
		}
	}
	
	//called by Assemble
	public void OnClampClose(){
		if(isDisconnected){return;}
		if(count>=0){
			print ("clamp close");
			count++;
			if(count>0){
				isDisconnected = false;
			}
		}
	}
	
	public void OnLinkedDisassemble(DisassembleState distate){
		if(isDisconnected){return;}
		if(distate!=DisassembleState.Assembled){
			if(count>0){
				print ("clamp open");
				count--;
				if(count==0){
					isDisconnected = true;
					foreach(Joint j in joints){
						Destroy(j);
					}
					joints = new Joint[]{};
					StartCoroutine(DoDisassemble());
				}
			}
		}
	}
	
	private IEnumerator DoDisassemble(){
		yield return new WaitForFixedUpdate();
		Disassemble dis = this.GetComponent<Disassemble>();
		if(dis){
			dis.OnDisassemble();
			dis.OnDisassemble();
		}
		yield return 0;
	}
}
