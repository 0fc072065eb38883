using UnityEngine;

public class BackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape fires once on key release and hides the parent panel, the same as a click.
		if(Input.GetKeyUp(KeyCode.Escape)){
			transform.parent.transform.gameObject.SetActive(false);
		}
	}
	
	void OnBackButtonClick (){
		transform.parent.transform.gameObject.SetActive(false);
	}
	
	
}
