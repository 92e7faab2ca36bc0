using UnityEngine;
using System;
using System.Collections.Generic;

public class Reparenter : MonoBehaviour {
	public GameObject[] attachedObjects;
	public int state = 4;
	public bool disassembleOnDetach = true;
	
	private Disassemble dis;
	
	#region MonoBehavior
	
	void Start () {
		dis = GetComponent<Disassemble>();
	}
	
	#endregion
	
	public void OnLinkedDisassemble(DisassembleState distate) {
		if (dis && dis.isExploded)
		{
			return;
		}
		
		print (this + " reparenter recv");
		if (distate == DisassembleState.Disassembled) {
			state--;
			if (state == 0)
			{
				Detach();
			}
		}
	}
	
	private void AddAttached(GameObject gm)
	{
		GameObject[] temp = new GameObject[attachedObjects.Length + 1];
		Array.Copy(attachedObjects, temp, attachedObjects.Length);
		temp[temp.Length - 1] = gm;
		attachedObjects = temp;
	}
	
	private void Detach()
	{
		List<Transform> toBeRemoved = new List<Transform>();
		bool isAttached = false;

		if (transform.parent)
		{
			foreach (Transform child in transform)
			{
				isAttached = false;
				foreach (GameObject attached in attachedObjects)
				{
					if (attached == child.gameObject)
					{
						isAttached = true;
						break;
					}
				}
				if (!isAttached)
				{
					toBeRemoved.Add(child);
				}
			}
			
			foreach (Transform remove in toBeRemoved)
			{
				print ("reparent " + remove + " to " + transform.parent);
				remove.parent = transform.parent;
				Reparenter rep = transform.parent.GetComponent<Reparenter>();
				if (rep)
				{
					rep.AddAttached(remove.gameObject);
				}
			}
		}

		if (dis && disassembleOnDetach)
		{
			dis.OnDisassemble();
			dis.SetConvex();
			dis.OnDisassemble();
		}
		
		gameObject.SendMessage("OnDetach", null, SendMessageOptions.DontRequireReceiver);
	}
}
