/*
 * Turns one-finger or stylus drags, the mouse wheel and Escape into GUI scrolling, with inertia
 * after a flick. Update follows the finger through Input.mousePosition and applies each frame's
 * delta to the static scrollPosition. On release it turns the last delta into a velocity that
 * fades out linearly over inertiaDuration while no touch is active.
 */
using UnityEngine;

[AddComponentMenu("GUI/BaseScrollingGUI")]
public class BaseScrollingGUI : BaseGUI {
	
	/// <summary>
	/// Static, so every scrolling GUI shares one scroll offset.
	/// </summary>
	public static Vector2 scrollPosition;
	
	/// <summary>
	/// Zero allows both axes, right allows only x and up allows only y; any other value blocks
	/// both.
	/// </summary>
	public Vector2 scrollDirection = Vector2.zero;
	
	protected float scrollVelocityX;
	protected float scrollVelocityY;
	
	protected float inertiaDuration = 5.0f;
	
	protected float timeTouchPhaseStarted;
	protected float timeTouchPhaseEnded;
	
	protected float previousDeltaX;
	protected float previousDeltaY;
	
	protected int lastTouchCount = 0;
	
	protected bool isDragging;
	
	protected float previousX;
	protected float previousY;
	
	protected void Update(){
		
		TouchTracker.UpdateTapCount(scale);
		
		if(Input.touchCount == 1 || StylusTracker.IsValidTouchPhase()){
		
			if((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) || 
			   StylusTracker.touchPhase == TouchPhase.Began){
				
				previousDeltaX = previousDeltaY = 0.0f;
				scrollVelocityX = scrollVelocityY = 0.0f;
				previousX = Input.mousePosition.x;
				previousY = Input.mousePosition.y;
				timeTouchPhaseStarted = Time.time;
				
			}else if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Canceled){
				
				previousDeltaX = previousDeltaY = 0.0f;
				
			}else if((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) ||
			         StylusTracker.touchPhase == TouchPhase.Moved){
				
				// x is subtracted and y added because screen y grows upward while the offset
				// follows GUI space, so content moves with the finger.
				if(scrollDirection == Vector2.zero || scrollDirection == Vector2.right){
					previousDeltaX = Input.mousePosition.x - previousX;
					scrollPosition.x -= Input.mousePosition.x - previousX;
				}
				
				if(scrollDirection == Vector2.zero || scrollDirection == Vector2.up){
					previousDeltaY = Input.mousePosition.y - previousY;
					scrollPosition.y += Input.mousePosition.y - previousY;
				}
				
				previousX = Input.mousePosition.x;
				previousY = Input.mousePosition.y;
				
			}else if((Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended &&
			          (TouchTracker.GetTapCount() == 0 && lastTouchCount < 2)) ||
			         (StylusTracker.touchPhase == TouchPhase.Ended &&
			          StylusTracker.GetTapCount() == 0)){
					
					timeTouchPhaseEnded = Time.time;
					
					if(scrollDirection == Vector2.zero || scrollDirection == Vector2.right){
						// Velocity is 20 times the last frame's delta. Duration is |v|/20 capped
						// at 1 s, for example a delta of 0.5 gives v = 10 and a duration of 0.5 s.
						// When both axes are allowed, the faster axis sets the duration.
						scrollVelocityX = 20 * previousDeltaX;
						
						inertiaDuration = Mathf.Min(Mathf.Abs(scrollVelocityX) / 20.0f, 1.0f);
					}
					
					if(scrollDirection == Vector2.zero || scrollDirection == Vector2.up){
						scrollVelocityY = 20 * previousDeltaY;
						
						inertiaDuration = Mathf.Min(Mathf.Max(Mathf.Abs(scrollVelocityX), Mathf.Abs(scrollVelocityY)) / 20.0f, 1.0f);
					}
					
			}
		
		}else{
			
			if(scrollVelocityX != 0 || scrollVelocityY != 0){
				
				// i is the fraction of the duration elapsed, and Lerp clamps it, so halfway
				// through, a velocity of 60 gives 30 per second, and after the end it gives 0.
				float i = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				float frameVelocityX = Mathf.Lerp(scrollVelocityX, 0, i);
				float frameVelocityY = Mathf.Lerp(scrollVelocityY, 0, i);
				
				scrollPosition.x -= frameVelocityX * Time.deltaTime;
				scrollPosition.y += frameVelocityY * Time.deltaTime;
				
				// The velocity is cleared once it has faded fully, at the end of the duration.
				if(i >= 1){
					scrollVelocityX = 0;
					scrollVelocityY = 0;
				}
				
			}
			
			// The wheel is read only when no single touch or stylus is active; each wheel unit
			// moves 500 units.
			scrollPosition.y -= 500.0f * Input.GetAxis("Mouse ScrollWheel");
			
		}
		
		if(Input.GetKeyUp(KeyCode.Escape)){
			backButtonPressed = true;
		}
		
		// Stored last so that next frame's release check sees this frame's touch count.
		lastTouchCount = Input.touchCount;
		
	}
	
}
