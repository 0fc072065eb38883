using UnityEngine;

public class DebugScreenResolution : MonoBehaviour {

	private tk2dTextMesh textMesh;
	// Use this for initialization
	void Start () {
		
		textMesh = GetComponent<tk2dTextMesh>();		
		// Built once in Start, so later changes to resolution or multipliers are not shown.
		textMesh.text = "w: " + Screen.width +
						"h: " + Screen.height +
						"\nPlatform: " + tk2dSystem.CurrentPlatform +
						"\nGUIResolutionController: " + GUIResolutionController.multiplier +
		" \n GUIResolutionMenus: " + GUIResolutionMenus.multiplier;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
