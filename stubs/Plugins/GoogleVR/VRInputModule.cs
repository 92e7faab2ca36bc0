// Stand-in for the Google VR plugin's gaze input module on the EventSystem object: switched on only in VR mode.
using UnityEngine;

public class VRInputModule : MonoBehaviour
{
}
