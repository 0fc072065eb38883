using UnityEngine;

/// <summary>
/// Resets the rotation to identity every frame so the icon stays upright whatever its parent does.
/// </summary>
public class IconController : MonoBehaviour 
{

	void Start() 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.rotation		=	Quaternion.AngleAxis(0.0f, Vector3.up);
	}
}
