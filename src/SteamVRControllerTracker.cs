using UnityEngine;
using System;
using Valve.VR;

[AddComponentMenu("SteamVR/SteamVRControllerTracker")]
public class SteamVRControllerTracker : MonoBehaviour
{
	#region member variables and properties
	//                 ¦ North
	//                 ¦
	//       NW        0       NE
	//                 0         0
	//                 0 (Middle) 0
	//                 0         0
	//       SW        0       SE
	//                 ¦
	//                 ¦ South
	//
	
	[Serializable]
	public class SteamVRButtonTracker
	{
		public string buttonName;
		public Valve.VR.EVRButtonId buttonKeyCode;
		public Vector2 direction;
		public float buttonTime;
	}
	
	public SteamVRButtonTracker[] buttonTrackers;
	public TouchPhase touchPhase = TouchPhase.Canceled;
	public GameObject[] listeners;
	
	private SteamVR_TrackedObject trackedObj;
	private int tapCount;
	private float tapTime0;
	private int trackingState;
	private int lastUpdateFrame;
	
	private SteamVR_Controller.Device Controller
	{
		get { return SteamVR_Controller.Input((int)trackedObj.index); }
	}
	#endregion
	
	#region MonoBehavior
	private void Awake()
	{
		trackedObj = GetComponent<SteamVR_TrackedObject>();
	}
	#endregion
	
	public int GetTapCount()
	{
		return tapCount;
	}
	
	public bool IsValidTouchPhase()
	{
		return touchPhase != TouchPhase.Canceled;
	}
	
	public void Reset()
	{
		tapCount = 0;
		touchPhase = TouchPhase.Canceled;
	}
	
	public void Update()
	{
		if (touchPhase == TouchPhase.Ended && Time.frameCount > lastUpdateFrame)
		{
			tapCount = 0;
			touchPhase = TouchPhase.Canceled;
		}
		
		if (touchPhase == TouchPhase.Began && Time.frameCount > lastUpdateFrame)
		{
			tapCount = 0;
			touchPhase = TouchPhase.Moved;
		}
		
		switch (trackingState)
		{
		case 0:
			// No touch yet
			if (Controller.GetHairTrigger())
			{
				// Touch down
				touchPhase = TouchPhase.Began;
				trackingState = 1;
				tapTime0 = Time.realtimeSinceStartup;
			}
			else if (Input.GetKeyDown(KeyCode.G))
			{
				trackingState = 0;
			}
			break;
		case 1:
			// Touching...
			if (!Controller.GetHairTrigger())
			{
				// Touch up
				touchPhase = TouchPhase.Ended;
				trackingState = 0;
				if (Time.realtimeSinceStartup - tapTime0 < 0.5f)
				{
					tapCount = 1;
					tapTime0 = 0;
				}
			}
			break;
		}
		
		UpdateButtons();
		
		lastUpdateFrame = Time.frameCount;
	}

	private void UpdateButtons()
	{
		foreach (SteamVRButtonTracker btnTracker in buttonTrackers)
		{
			bool isDown = false;
			
			if (Controller.GetPress(btnTracker.buttonKeyCode))
			{
				if (btnTracker.direction != Vector2.zero)
				{
					Vector2 touchpadAxis = Controller.GetAxis();
					if (Vector2.Dot(touchpadAxis, btnTracker.direction) >= 0.5f)
					{
						isDown = true;
					}
				}
				else
				{
					isDown = true;
				}
				
				if (isDown)
				{
					if (btnTracker.buttonTime == 0)
					{
						btnTracker.buttonTime = Time.time;
					}
					
					foreach (GameObject listener in listeners)
					{
						if (listener != null)
						{
							listener.SendMessage("On" + btnTracker.buttonName, (Time.time - btnTracker.buttonTime), SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			
			if (!isDown)
			{
				btnTracker.buttonTime = 0;
				foreach (GameObject listener in listeners)
				{
					if (listener != null)
					{
						listener.SendMessage("On" + btnTracker.buttonName, btnTracker.buttonTime, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
