/*
 * Turns a hit by an onCollisionWith object into a crash. Every listed Disassemble still assembled
 * is taken apart and sent an explosion, a one-shot 3D sound plays here, and listeners get
 * OnLinkedCrash with the hitting object. Physics callbacks and a bounds test both feed
 * OnTriggerEnter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LinkedCrash : MonoBehaviour {
	public AudioClip crashSound;
	public GameObject[] onCollisionWith = new GameObject[]{};
	public GameObject[] disassembleThese = new GameObject[]{};
	public GameObject[] enableThese = new GameObject[]{};

	public GameObject[] listeners = new GameObject[]{};
	
	/// <summary>
	/// Unity reports no collision when neither side has a Rigidbody, so overlapping bounds are
	/// checked each physics step instead; this repeats while they overlap.
	/// </summary>
	void FixedUpdate () {
		if(GetComponent<Rigidbody>()==null){
			foreach(GameObject g in onCollisionWith){
				if(g && g.GetComponent<Rigidbody>()==null){
					if(GetComponent<Collider>().bounds.Intersects(g.GetComponent<Collider>().bounds)){
						OnTriggerEnter(g.GetComponent<Collider>());
					}
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision coll){
		OnTriggerEnter(coll.collider);
	}
	
	public void OnTriggerEnter(Collider other){
		List<Disassemble> dislist = new List<Disassemble>();
		foreach(GameObject g in onCollisionWith){
			if(other.gameObject==g){
				bool anyAssembled = false;
				
				foreach(GameObject dg in disassembleThese){
					if(dg==null){continue;}
					Disassemble dis = dg.GetComponent<Disassemble>();
					// Only pieces reporting Assembled are collected; with none, the sound and
					// listener messages are skipped.
					if(dis && dis.GetDisassembleState()==DisassembleState.Assembled){
						anyAssembled = true;
						dislist.Add(dis);
					}
				}
				
				if(anyAssembled) {
					// play collision
					StartCoroutine(DoLinkedCrash(dislist));
					if(crashSound){
						GameObject newgo = new GameObject("Crash sound");
						AudioSource inst = newgo.AddComponent<AudioSource>();
						newgo.transform.position = transform.position; //will destroy after the aud is done
						inst.playOnAwake = false;
						inst.rolloffMode = AudioRolloffMode.Linear;
						inst.clip = crashSound;
						inst.spatialBlend = 1;
						inst.Play();
						Destroy(newgo, inst.clip.length);
					}

					foreach(GameObject listener in listeners){
						if(listener){
							listener.SendMessage("OnLinkedCrash",g,SendMessageOptions.DontRequireReceiver);
						}
					}
				}

				// Runs on every match, even when nothing was assembled.
				foreach(GameObject eg in enableThese){
					if(eg){eg.SetActive(true);}
				}
				
				break;
			}
		}
	}
	
	/// <summary>
	/// With no yield before the end, all of this runs at once inside StartCoroutine: two
	/// OnDisassemble calls, then OnExplode with a Bomb on a temporary object destroyed right after.
	/// </summary>
	IEnumerator DoLinkedCrash(List<Disassemble> disassembles){
		foreach(Disassemble dis in disassembles){
			dis.OnDisassemble();
			dis.OnDisassemble();
 			GameObject dummy = new GameObject("LinkedCrash Dummy");
 			dis.gameObject.SendMessage("OnExplode",dummy.AddComponent<Bomb>(),SendMessageOptions.DontRequireReceiver);
 			Destroy(dummy);
		}
		yield break;
	}

}
