/*
 * At start, switches the text mesh to the double-size font at half scale on screens at least 1024
 * pixels wide, so the text keeps its size; narrower screens keep the default font.
 */
using UnityEngine;

public class TextResolutionController : MonoBehaviour 
{
	tk2dTextMesh textMesh;
	
	public tk2dFontData font_x2;

	// Use this for initialization
	void Start () 
	{
		textMesh = GetComponent<tk2dTextMesh>();
		if(Screen.width >= 1920)
		{
			textMesh.font = font_x2;
			textMesh.scale = new Vector3(0.5f,0.5f,1);
		}
		else if(Screen.width >= 1280)
		{
			textMesh.font = font_x2;
			textMesh.scale = new Vector3(0.5f,0.5f,1);
		}
		else if(Screen.width >= 1024)
		{
			textMesh.font = font_x2;
			textMesh.scale = new Vector3(0.5f,0.5f,1);
		}
	}
}
