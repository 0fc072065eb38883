/*
 * Sizes a sliced floor sprite to span between the level boundaries, registers it as
 * DroppableBaseCat.greenFloor and starts it hidden. Its alpha is 0 in tutorial mode and 1
 * otherwise.
 */
using UnityEngine;

public class GreenFloorHelper : MonoBehaviour 
{

	public float width;
	public float height;

	tk2dSlicedSprite sprite;

	// Use this for initialization
	void Start () 
	{
		transform.parent					=	null;

		DroppableBaseCat.greenFloor		=	gameObject;

		// Start keeps running after deactivation, so the sizing below still happens; Update runs
		// only once the object is reactivated.
		gameObject.SetActive(false);

		float	xLeftLimit		=	GameManager.Instance.SetupPrefabs.LeftBoundary.transform.position.x;
		float	xRightLimit		=	GameManager.Instance.SetupPrefabs.RightBoundary.transform.position.x;

		if (GameManager.Instance.SetupInitLevel.VariousHeights)
		{
			xLeftLimit		+=	175.0f;
			xRightLimit		-=	175.0f;
		}

		// The floor is inset 33 units from each limit. With limits -500 and 500 it starts at -467
		// and is 934 wide; with the 175-unit VariousHeights inset it is 584 wide.
		transform.position	=	new Vector3(xLeftLimit + 33, transform.position.y, transform.position.z);

		width				=	Mathf.Abs(xLeftLimit) + Mathf.Abs(xRightLimit) - 66;
		height				=	GetComponent<tk2dSlicedSprite>().dimensions.y;

		sprite				=	GetComponent<tk2dSlicedSprite>();

		sprite.dimensions	=	new Vector2(width, height);

		if (GameManager.Instance.SetupInitLevel.tutorialMode)
		{
			sprite.color	=	new Color(
										sprite.color.r,
										sprite.color.g,
										sprite.color.b,
										0.0f);
		}
		else
		{
			sprite.color	=	new Color(
										sprite.color.r,
										sprite.color.g,
										sprite.color.b,
										1.0f);
		}
	}

	void Update()
	{
		if (GameManager.Instance.SetupInitLevel.tutorialMode)
		{
			sprite.color	=	new Color(
										sprite.color.r,
										sprite.color.g,
										sprite.color.b,
										0.0f);
		}
		else
		{
			sprite.color	=	new Color(
										sprite.color.r,
										sprite.color.g,
										sprite.color.b,
										1.0f);
		}
	}
}
