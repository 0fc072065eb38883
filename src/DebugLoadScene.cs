using UnityEngine;

public class DebugLoadScene : MonoBehaviour {
	
	public string scene;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Loads the scene whose name is set in the scene field.
	/// </summary>
	void Click () {
		Application.LoadLevel(scene);
	}
	
	
}
