/*
 * Bomb variant of the droppable cat. It uses the same drag and drop, plus an explosion area
 * preview that appears on press, follows the drop point in main camera space and hides on release.
 */
using UnityEngine;

public class DroppableBombCat : DroppableBaseCat {
	public GameObject explosionHelper;

	void Start () 
	{
		currentTypeCat = TypeCat.BOMB;
		Initialize();
	}

	void Update () {
		if(firstTime)
		{
			firstTime = false;
			// Records the start position on the first frame, which the base Update does not do.
			initialPosition = transform.position;
		}
		Dragging();
	}

	public void OnDown()
	{
		if(!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1.0f)
		{
			explosionHelper.SetActive(true);
			// Scaled by the camera zoom so the preview matches the play area's on-screen size.
			explosionHelper.transform.localScale = new Vector3(1, 1, 1) * CameraController.cameraScript.ZoomFactor;
			base.OnDown();
		}
	}

	protected void OnUp()
	{
		explosionHelper.SetActive(false);
	    OnUpCat();
	} 

	void Dragging()
	{
		if(GameManager.Instance.GameStats.EndLevel)
		{
			helperIcon.SetActive(false);
			gameObject.SetActive(false);
		}

		if(mIsDragging)
		{
			target.localScale = new Vector3(1, 1, 1);

			if(GameManager.Instance.SetupInitLevel.tutorialMode)
			{
				transform.position = TutorialManager.instance.tutorialHand.transform.position;
				target.position = ClampPosition();
				helperIcon.transform.position = transform.position;
				// Tutorial
				currentPosition = target.position;
			}
			else
			{
				if(dragItemScript.isBtnActive)
				{
					greenFloor.SetActive(true);
					target.position = ClampPosition();
					helperIcon.transform.position = transform.position;

					// Converts the clamped GUI position into main camera world space for the
					// preview.
					Vector3 iniDragPos = GUICamera.instanceCamera.WorldToScreenPoint(target.position);
					Vector3 finalPos = Camera.main.ScreenToWorldPoint(iniDragPos);
					explosionHelper.transform.position = finalPos;
				}
				else
				{
					OnUp();
				}
			}
		}		
	}
}
