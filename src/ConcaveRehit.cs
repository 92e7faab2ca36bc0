using UnityEngine;

// A collider that stands in for another object when a ray hits it: VRMouseOrbit takes parentObject
// as the object hit.
[AddComponentMenu("Objects/ConcaveRehit")]
public class ConcaveRehit : MonoBehaviour
{
	public GameObject parentObject;
}
