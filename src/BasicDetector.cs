/*
 * Forwards raw pointer input to Gesture each frame: touches when any exist, otherwise mouse
 * buttons 0 and 2, so one frame never reports both touch and mouse.
 */
using UnityEngine;

public class BasicDetector : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void Update() 
	{
		if (Input.touchCount > 0) 
		{
			foreach (Touch touch in Input.touches)
			{				
				// Began maps to down and Ended to up; every other phase, including Moved,
				// Stationary and Canceled, is reported as a continuing touch.
				if (touch.phase == TouchPhase.Began)		Gesture.OnTouchDown(touch.position); 
				else if (touch.phase == TouchPhase.Ended)	Gesture.OnTouchUp(touch.position); 
				else 										Gesture.OnTouch(touch.position);			
			}
		}
		else if (Input.touchCount == 0) 
		{	
			 
			if (Input.GetMouseButtonDown(0)) 		Gesture.OnMouse1Down((Vector2)Input.mousePosition);
			else if ( Input.GetMouseButtonUp(0) ) 	Gesture.OnMouse1Up((Vector2)Input.mousePosition);
			else if ( Input.GetMouseButton(0) ) 	Gesture.OnMouse1((Vector2)Input.mousePosition);
			
            if (Input.GetMouseButtonDown(2)) 		Gesture.OnMouse2Down((Vector2)Input.mousePosition);
			else if ( Input.GetMouseButtonUp(2) ) 	Gesture.OnMouse2Up((Vector2)Input.mousePosition);
			else if ( Input.GetMouseButton(2) ) 	Gesture.OnMouse2((Vector2)Input.mousePosition);
		}
	}
}
