using UnityEngine;

public class TriesReseter : MonoBehaviour 
{
	/// <summary>
	/// Clears the saved tries whenever the scene holding this object starts.
	/// </summary>
	void Start () 
	{
		PlayerPrefsManager.ResetTries();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
