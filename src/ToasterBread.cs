/*
 * Browns bread while it is switched on and its collider bounds overlap the toaster's. A burn level
 * first drives the material's _Blend value, then tints the color and turns on smoke.
 */
using UnityEngine;

[AddComponentMenu("Objects/ToasterBread")]
public class ToasterBread : MonoBehaviour {

	public bool canOn = true;
	public Color onTint;
	public float blendMultiplier;
	public float blackDivisor;
	public GameObject toasterCollider;
	public ParticleLinked breadSmoke;

	private bool isOn;
	private Color oriColor;
	private float burnLevel;

	// Use this for initialization
	protected void Start () {
		oriColor = GetComponent<Renderer>().material.color;
	}
	
	// Update is called once per frame
	protected void Update () {
		if (isOn) {
			if (toasterCollider.GetComponent<Collider>().bounds.Intersects(GetComponent<Collider>().bounds)) {
				if(!canOn) {
					return;
				}
				// With blendMultiplier 0.5 the blend reaches 1 after 2 seconds. With blackDivisor
				// 4 the tint is complete at burn level 5, 8 seconds later, since Color.Lerp clamps
				// beyond that. The level is never reset.
				burnLevel += Time.deltaTime*blendMultiplier;
				if(burnLevel <= 1.0f) {
					GetComponent<Renderer>().material.SetFloat("_Blend", burnLevel);
				} else {
					GetComponent<Renderer>().material.color = Color.Lerp(oriColor, onTint, (burnLevel-1.0f)/blackDivisor);
					breadSmoke.OnLinkedTouch(true);
				}
			} else {
				breadSmoke.OnLinkedTouch(false);
			}
		} else {
			breadSmoke.OnLinkedTouch(false);
		}
	}

	public void OnLinkedTouch(bool onState) {
		isOn = onState;
	}

	public void OnLinkedDisassemble(DisassembleState distate) {
		if(distate != DisassembleState.Assembled) {
			isOn = false;
			canOn = false;
		}
	}
}
