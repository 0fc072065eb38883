/*
 * Sets a menu scale factor from screen size at start, stores it statically, and scales this
 * transform's x and y.
 */
using UnityEngine;

public class GUIResolutionMenus : MonoBehaviour {

	private tk2dCameraAnchor anchor;
	public static float multiplier = 1;
	
	void Start () {
		anchor = GetComponent<tk2dCameraAnchor>();
		
		float maximumP = Mathf.Max(Screen.width, Screen.height);
		// The top three bands test width alone, so a 720x1280 portrait screen skips them and gets
		// 1 through the larger-side test.
		if(1600 <= Screen.width) {
			multiplier = 2;
		} else if(1100 <= Screen.width)  {
			multiplier = 1.5f;
		} else if(1024 <= Screen.width) {
			multiplier = 1;
		} else if(800 <= maximumP) {
			multiplier = 1;
		} else {
			multiplier = 0.6f;
		}
		
		SetScale(new Vector3(multiplier, multiplier, 1));
	}
	
	void SetScale(Vector3 scaleProportion) {
		transform.localScale = new Vector3(scaleProportion.x, scaleProportion.y, scaleProportion.z);
	}
}
