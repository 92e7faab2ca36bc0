// Stand-in for the Google VR plugin's gaze reticle: it keeps what the gaze rests on (nothing is drawn).
using UnityEngine;

public class GvrReticle : MonoBehaviour
{
	public GameObject gazedAt;
	public Vector3 gazePoint;

	public void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
	{
		gazedAt = targetObject;
		gazePoint = intersectionPosition;
	}

	public void OnGazeExit(Camera camera, GameObject targetObject) { gazedAt = null; }
}
