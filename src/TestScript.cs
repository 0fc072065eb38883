/*
 * Debug helper: pressing L loads the scene named NameScene, and CurrentScene shows the loaded
 * level's name every frame.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	
	public string NameScene;
	public string CurrentScene;
	
	void Awake () {
	}
	
	void Start () {
		CurrentScene = Application.loadedLevelName;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.L)){
			Debug.Log(" Change Scene " + NameScene);
			Application.LoadLevel(NameScene);
		}
		
		CurrentScene = Application.loadedLevelName;
	}
}
