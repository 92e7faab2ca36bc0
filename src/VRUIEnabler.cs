/*
 * Shows a world-space canvas in front of the view when the view tilts down and hides it when the
 * view tilts back up. Enabling records the default canvas shader and the canvas scale, then hides
 * the canvas in world space. LateUpdate toggles it and swaps in uiShader, and disabling restores
 * the shader, scale, overlay mode and visibility.
 */
using UnityEngine;

[AddComponentMenu("VR/VRUIEnabler")]
public class VRUIEnabler : MonoBehaviour
{
	public GameObject ui;
	public Shader uiShader;
	public Vector3 uiScaleFactor;
	public float angleOnThreshold = 30f;
	public float angleOffThreshold = 60f;
	public float uiOffset = 2.0f;
	public float uiDistance = 5.0f;
	private Vector3 oriScale;
	private Shader oriShader;

	private void OnEnable()
	{
		oriShader = Canvas.GetDefaultCanvasMaterial().shader;
		oriScale = ui.GetComponent<RectTransform>().localScale;
		ui.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
		ui.GetComponent<Canvas>().enabled = false;
	}

	private void OnDisable()
	{
		Canvas.GetDefaultCanvasMaterial().shader = oriShader;
		if(ui)
		{
			ui.GetComponent<RectTransform>().localScale = oriScale;
			ui.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			ui.GetComponent<Canvas>().enabled = true;
		}
	}
	
	private void LateUpdate()
	{
		// Angle between the view and straight down: below 30 degrees shows the canvas, above 60
		// hides it, and between, e.g. at 45, nothing changes, so it doesn't flicker.
		float angle = Vector3.Angle(transform.TransformDirection(Vector3.forward), -Vector3.up);
		if(angle < angleOnThreshold &&	!ui.GetComponent<Canvas>().enabled)
		{
			// The shader goes on the shared default canvas material, so it changes every UI
			// element that uses that material.
			Canvas.GetDefaultCanvasMaterial().shader = uiShader;
			// Placed uiDistance ahead along the view, then moved uiOffset down along its own up
			// axis.
			ui.transform.position = transform.position + uiDistance*transform.TransformDirection(Vector3.forward);
			ui.transform.rotation = transform.rotation;
			ui.transform.Translate(-uiOffset * Vector3.up, Space.Self);
			ui.GetComponent<RectTransform>().localScale = Vector3.Scale(oriScale, uiScaleFactor);
			ui.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
			ui.GetComponent<Canvas>().enabled = true;
		}
		else if(angle > angleOffThreshold &&	ui.GetComponent<Canvas>().enabled)
		{
			Canvas.GetDefaultCanvasMaterial().shader = oriShader;
			ui.GetComponent<Canvas>().enabled = false;
		}
		
	}
}
