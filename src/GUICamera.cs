/*
 * Publishes this Camera for screen-to-world conversions, and in Awake sets the tk2d native
 * resolution to the current screen size.
 */
using UnityEngine;

public class GUICamera : MonoBehaviour {

	public static Camera instanceCamera;

	tk2dCamera camera;

	void Awake()
	{

		instanceCamera				=	GetComponent<Camera>();
		this.camera					=	GetComponent<tk2dCamera>();

		this.camera.nativeResolutionWidth	=	Screen.width;
		this.camera.nativeResolutionHeight	=	Screen.height;
			
	}
}
