/*
 * Fades an element's emission color and its child lights on or off over transitionTime seconds
 * after each switch reported through OnLinkedTouch.
 */
using UnityEngine;

[AddComponentMenu("Objects/ToasterElement")]
public class ToasterElement : MonoBehaviour {
	public bool canOn = true;
	public Color onTint;
	public float transitionTime;
	public float lightIntensity;
	
	private Color oriColor;
	private float offTime;
	private float onTime;
	private bool isOn;
	
	// Use this for initialization
	protected void Start () {
		oriColor = GetComponent<Renderer>().material.GetColor("_Emission");
	}
	
	// Update is called once per frame
	protected void Update () {
		Light[] lights = GetComponentsInChildren<Light>();
		// With transitionTime 2 and lightIntensity 3, one second after switching on each light
		// gets 1.5. After the window nothing is written. Because offTime starts at 0, the off fade
		// also runs during the first transitionTime seconds of play.
		if(isOn && Time.time < onTime+transitionTime) {
			GetComponent<Renderer>().material.SetColor("_Emission", Color.Lerp(oriColor, onTint, (Time.time-onTime)/transitionTime));
			foreach(Light li in lights) {
				li.intensity = lightIntensity*(Time.time-onTime)/transitionTime;
			}
		}
		if(!isOn && Time.time < offTime+transitionTime) {
			GetComponent<Renderer>().material.SetColor("_Emission", Color.Lerp(onTint, oriColor, (Time.time-offTime)/transitionTime));
			foreach(Light li in lights) {
				li.intensity = lightIntensity*(1-(Time.time-offTime)/transitionTime);
			}
		}
	}
	
	public void OnLinkedTouch(bool onState) {
		if(!canOn) {
			return;
		}
		isOn = onState;
		if(isOn) {
			onTime = Time.time;
		} else {
			offTime = Time.time;
		}
	}
	
	public void OnLinkedDisassemble(DisassembleState distate) {
		if(distate != DisassembleState.Assembled) {
			// Switching off before clearing canOn matters, because OnLinkedTouch ignores calls
			// once canOn is false.
			OnLinkedTouch(false);
			canOn = false;
		}
	}
}
