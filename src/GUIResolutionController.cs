/*
 * Picks a scale factor from the screen's larger side at start, stores it in a shared static field,
 * and applies it to this transform's x and y.
 */
using UnityEngine;

public class GUIResolutionController : MonoBehaviour {

	private tk2dCameraAnchor anchor;
	public static float multiplier = 1;
	
	void Start () {
		anchor = GetComponent<tk2dCameraAnchor>();
		
		// A 1280x720 screen gives 1280, which falls in the 1.7 band.
		float maximumP = Mathf.Max(Screen.width, Screen.height);
		if(1600 <= maximumP) 
		{
			multiplier = 2;
		}
		else if(1100 <= maximumP) 
		{
			multiplier = 1.7f;
		}
		else if(1024 <= maximumP)
		{
			multiplier = 1.1f;
		}
		else if(800 <= maximumP)
		{
			multiplier = 1;
		}
		else
		{
			multiplier = 0.75f;
		}
		
		SetScale(new Vector3(multiplier, multiplier, 1));
	}
	
	void SetScale(Vector3 scaleProportion) {
		transform.localScale = new Vector3(scaleProportion.x, scaleProportion.y, scaleProportion.z);
	}
}
