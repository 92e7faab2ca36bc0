/*
 * Switches the global render settings between the scene's own fog and lighting and an underwater
 * look, depending on where this object is. Start saves the RenderSettings values so they can be
 * restored later. LateUpdate decides each frame whether the position is underwater and applies one
 * set or the other. It also shows or hides water objects, surface renderers and a looping sound.
 * Sub colliders mark dry spaces that override the water test.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Objects/WaterFog")]
public class WaterFog : MonoBehaviour {
	public float waterLevel;
	public Collider[] waterColliders;
	public Collider[] subColliders;
	public FogMode fogMode;
	public Color fogColor;
	public float fogDensity;
	public float fogStartDistance;
	public float fogEndDistance;
	public Color ambientLight;
	public float haloStrength;
	public float flareStrength;
	public GameObject[] waters;
	public GameObject[] water4Top;
	
	private bool fogOld;
	private FogMode fogModeOld;
	private Color fogColorOld;
	private float fogDensityOld;
	private float fogStartDistanceOld;
	private float fogEndDistanceOld;
	private Color ambientLightOld;
	private float haloStrengthOld;
	private float flareStrengthOld;
	
	private bool inWater;
	private bool inSub;
	
	// Use this for initialization
	protected void Start () {
		fogOld = RenderSettings.fog;
		fogModeOld = RenderSettings.fogMode;
		fogColorOld = RenderSettings.fogColor;
		fogDensityOld = RenderSettings.fogDensity;
		fogStartDistanceOld = RenderSettings.fogStartDistance;
		fogEndDistanceOld = RenderSettings.fogEndDistance;
		ambientLightOld = RenderSettings.ambientLight;
		haloStrengthOld = RenderSettings.haloStrength;
		flareStrengthOld = RenderSettings.flareStrength;
		// Only water objects active at start are kept, so any that begin inactive are never
		// switched on by the later loops.
		List<GameObject> activeWaters = new List<GameObject>();
		foreach(GameObject water in waters) {
			if(water.activeSelf) {
				activeWaters.Add(water);
			}
		}
		waters = activeWaters.ToArray();
	}
	
	/// <summary>
	/// With the array empty, no position counts as inside a sub, so LateUpdate uses only the water
	/// level and the water colliders.
	/// </summary>
	public void ClearSubColliders() {
		subColliders = new Collider[0];
	}
	
	protected void LateUpdate() {
		inWater = transform.position.y < waterLevel;//this is needed for things outside of the colliders
		inSub = false;
		// Bounds.Contains tests the axis-aligned bounding box, not the collider's exact shape.
		// Null or destroyed colliders are skipped.
		foreach(Collider col in waterColliders) {
			if(col) {
				if(col.bounds.Contains(transform.position)) {
					inWater = true;
					break;
				}
			}
		}
		// This pass runs after the water pass so that being inside a sub wins. A point below
		// waterLevel but within a sub's bounds counts as dry.
		foreach(Collider col in subColliders) {
			if(col) {
				if(col.bounds.Contains(transform.position)) {
					inWater = false;
					inSub = true;
					break;
				}
			}
		}
		if(inWater) {
			RenderSettings.fogMode = fogMode;
			RenderSettings.fogColor = fogColor;
			RenderSettings.fogDensity = fogDensity;
			RenderSettings.fogStartDistance = fogStartDistance;
			RenderSettings.fogEndDistance = fogEndDistance;
			RenderSettings.ambientLight = ambientLight;
			RenderSettings.haloStrength = haloStrength;
			RenderSettings.flareStrength = flareStrength;
			RenderSettings.fog = true;
			foreach(GameObject water in waters) {
				if(water) {
					water.SetActive(true);
				}
			}
			foreach(GameObject water in water4Top) {
				if(water) {
					water.GetComponent<Renderer>().enabled = false;
				}
			}
			if(GetComponent<AudioSource>() && !GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Play();
			}
		} else {
			if(GetComponent<AudioSource>() && GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Pause();
			}
			RenderSettings.fogMode = fogModeOld;
			RenderSettings.fogColor = fogColorOld;
			RenderSettings.fogDensity = fogDensityOld;
			RenderSettings.fogStartDistance = fogStartDistanceOld;
			RenderSettings.fogEndDistance = fogEndDistanceOld;
			RenderSettings.ambientLight = ambientLightOld;
			RenderSettings.haloStrength = haloStrengthOld;
			RenderSettings.flareStrength = flareStrengthOld;
			RenderSettings.fog = fogOld;
			// The water objects are deactivated only inside a sub. Dry positions elsewhere keep
			// them active.
			if(inSub) {
				foreach(GameObject water in waters) {
					if(water) {
						water.SetActive(false);
					}
				}
			} else {
				foreach(GameObject water in waters) {
					if(water) {
						water.SetActive(true);
					}
				}
			}
			foreach(GameObject water in water4Top) {
				if(water) {
					water.GetComponent<Renderer>().enabled = true;
				}
			}
		}
	}
}
