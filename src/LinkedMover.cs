using UnityEngine; 

public class LinkedMover : MonoBehaviour {
	public GameObject[] listeners = new GameObject[]{};

	public bool isOn;
	public float duration;
	public bool canOn = true;
	
	private bool isMoving;
	private float startTime;
	private float time;

	/// <summary>
	/// A new run starts from a resting end: turning on from time 0, and off from time duration. A
	/// run still moving turns back from where it is.
	/// </summary>
	public void OnLinkedTouch(bool onState){
		if(!canOn){return;}
		if(!isOn && onState){
			isOn = onState;
			if(time==0 || isMoving){
				isMoving = true;
				startTime = Time.time - time;
			}
		}else if(isOn && !onState){
			isOn = onState;
			if(time==duration || isMoving){
				isMoving = true;
				startTime = Time.time - (duration - time);
			}
		}
	}
	
	void Update(){
		if(isMoving){
			if(isOn){
				time = Time.time - startTime;
			}else{
				// Off runs count down from duration. For example, duration 2 with 0.5 s elapsed
				// sends 1.5.
				time = duration - (Time.time - startTime);
			}
			foreach(GameObject listener in listeners){
				if(listener){
					listener.SendMessage("OnLinkedMovement",time,SendMessageOptions.DontRequireReceiver);
					listener.SendMessage("OnLinkedRotation",time,SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Clamping happens after sending, so the last value sent can lie slightly beyond 0 or
			// duration.
			if(time > duration){
				time = duration;
				isMoving = false;
			}
			if(time < 0){
				time = 0;
				isMoving = false;
			}
		}
	}
}
