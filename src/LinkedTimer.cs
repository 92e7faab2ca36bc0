/*
 * Invokes timerAction after timerDuration seconds, then every repeatDuration seconds when repeat
 * is set; StopTimer cancels every pending invoke here.
 */
using UnityEngine; 

public class LinkedTimer : MonoBehaviour {
	public float timerDuration;
	public float repeatDuration;
	public bool autoStart = true;
	public bool repeat = true;
	public UnityEngine.Events.UnityEvent timerAction;

	void Start(){
		if(autoStart){
			StartTimer();
		}
	}
	
	public void StartTimer(){
		if(repeat){
			// Each call schedules another run.
			InvokeRepeating("OnTimer",timerDuration,repeatDuration);
		}else{
			Invoke("OnTimer",timerDuration);
		}
	}
	
	public void StopTimer(){
		CancelInvoke();
	}
	
	void OnTimer(){
		if(timerAction!=null){
			timerAction.Invoke();
		}
	}
	
}
