using UnityEngine;

/// <summary>
/// Starts hidden at z 0 and hides again once tutorial mode ends.
/// </summary>
public class TutorialActivation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(!GameManager.Instance.SetupInitLevel.tutorialMode){
			gameObject.SetActive(false);
		}
	}
}
