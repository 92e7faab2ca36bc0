/*
 * Adds a Rigidbody to the object on demand, set up from the values on this component, and returns
 * it. An object that already has a Rigidbody gets that one back with none of these values applied.
 */
using UnityEngine;

public class PrepRigidbody : MonoBehaviour {
	public float mass = 1.0f;
	public float drag = 0.0f;
	public float angularDrag = 0.05f;
	public bool useGravity;
	public bool isKinematic;
	public RigidbodyInterpolation	interpolation;
	public CollisionDetectionMode	collisionDetection;
	public Vector3 centerOfMass;
	/// <summary>
	/// Entries 0, 1 and 2 map to the X, Y and Z axes. CreateRigidbody reads all three entries of
	/// both arrays.
	/// </summary>
	public bool[] freezePosition = new bool[3];
	public bool[] freezeRotation = new bool[3];

	public Rigidbody CreateRigidbody() {
		Rigidbody rb = GetComponent<Rigidbody>();
		if(!rb) {
			rb = gameObject.AddComponent<Rigidbody>();
			rb.mass = mass;
			rb.drag = drag;
			rb.angularDrag = angularDrag;
			rb.useGravity = useGravity;
			rb.isKinematic = isKinematic;
			rb.interpolation = interpolation;
			rb.collisionDetectionMode = collisionDetection;
			// A zero vector leaves the center of mass that Unity computes from the colliders.
			if(centerOfMass != Vector3.zero) {
				rb.centerOfMass = centerOfMass;
			}
			if(freezePosition[0]) {
				rb.constraints |= RigidbodyConstraints.FreezePositionX;
			}
			if(freezePosition[1]) {
				rb.constraints |= RigidbodyConstraints.FreezePositionY;
			}
			if(freezePosition[2]) {
				rb.constraints |= RigidbodyConstraints.FreezePositionZ;
			}
			if(freezeRotation[0]) {
				rb.constraints |= RigidbodyConstraints.FreezeRotationX;
			}
			if(freezeRotation[1]) {
				rb.constraints |= RigidbodyConstraints.FreezeRotationY;
			}
			if(freezeRotation[2]) {
				rb.constraints |= RigidbodyConstraints.FreezeRotationZ;
			}
		}
		return rb;
	}
}
