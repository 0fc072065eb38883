using UnityEngine;

public class DebugConsole : MonoBehaviour {

	private tk2dTextMesh textMesh;
	
	public tk2dCamera cameraScript;
	
	/// <summary>
	/// Static, so any code can append lines. It is shown below the resolution line on every frame.
	/// </summary>
	public static string text;
	// Use this for initialization
	void Start () {
		textMesh = GetComponent<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		textMesh.text = "Resolucion: ("+ Screen.width + ", " + Screen.height + ")\n";
		textMesh.text += text;
	}
}
