/*
 * Launches a rigid body on OnLaunch with a velocity, constant thrust and spin, each optionally
 * jittered per axis, and destroys it after dieTime. Its colliders start as triggers and become
 * solid after armTime. A collision after launch with a non-trigger collider sends OnBomb to this
 * object and detaches the smoke emitters so their trails linger.
 */
using UnityEngine;

[AddComponentMenu("Objects/Projectile")]
public class Projectile : MonoBehaviour {
	public float dieTime = 5.0f;
	public Vector3 thrust;
	public Vector3 velocity;
	public Vector3 randomVelocity;
	public Vector3 randomForce;
	public Vector3 spin;
	public Vector3 randomSpin;
	
	public ParticleSystem[] smokeEmitters;
	
	public float armTime;

	bool isLaunched;
	float launchTime;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnCollisionEnter(Collision collision) {
		if (isLaunched && !collision.collider.isTrigger) {
			SendMessage("OnBomb", SendMessageOptions.DontRequireReceiver);
			
			//Detach smoke emitter
			foreach (ParticleSystem emitter in smokeEmitters) {
				emitter.Stop();
				emitter.gameObject.transform.parent = null;
				// The unparented emitters outlive the projectile and are removed 5 s later.
				Destroy(emitter.gameObject, 5.0f);
			}
		}
	}
	
	public void OnLaunch() {
		isLaunched = true;
		launchTime = Time.time;
		
		Vector3 velo = velocity;
		if (randomVelocity != Vector3.zero) {
			// Each axis gets its own uniform offset within plus or minus the matching
			// randomVelocity component; the sum is treated as local and rotated into world space.
			velo += new Vector3(
				Random.Range(-randomVelocity.x, randomVelocity.x),
				Random.Range(-randomVelocity.y, randomVelocity.y),
				Random.Range(-randomVelocity.z, randomVelocity.z)
				);
		}
		GetComponent<Rigidbody>().velocity = transform.TransformDirection(velo);
		
		if (!GetComponent<ConstantForce>())
			gameObject.AddComponent<ConstantForce>();
		// Force and torque are relative, so thrust and spin follow the projectile's own axes as it
		// turns.
		GetComponent<ConstantForce>().relativeForce = thrust;
		if (randomForce != Vector3.zero) {
			GetComponent<ConstantForce>().relativeForce +=
				new Vector3(
				Random.Range(-randomForce.x, randomForce.x),
				Random.Range(-randomForce.y, randomForce.y),
				Random.Range(-randomForce.z, randomForce.z)
				);
		}
		GetComponent<ConstantForce>().relativeTorque = spin;
		if (randomSpin != Vector3.zero) {
			GetComponent<ConstantForce>().relativeTorque +=
				new Vector3(
				Random.Range(-randomSpin.x, randomSpin.x),
				Random.Range(-randomSpin.y, randomSpin.y),
				Random.Range(-randomSpin.z, randomSpin.z)
				);
		}
		
		Disarm();
		Invoke("Arm", armTime);
		
		Destroy(gameObject, dieTime);
	}
	
	void Arm() {
		Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach (Collider col in colliders) {
			col.isTrigger = false;
		}
	}
	
	void Disarm() {
		Collider[] colliders = GetComponentsInChildren<Collider>();
		foreach (Collider col in colliders) {
			col.isTrigger = true;
		}
	}
}
