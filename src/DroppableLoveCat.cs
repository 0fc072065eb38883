/*
 * Love variant of the droppable cat. An arrow helper appears on press, scaled by the camera zoom,
 * follows the drop point in main camera space while dragging and hides on release.
 */
using UnityEngine;

public class DroppableLoveCat : DroppableBaseCat {
	public GameObject loveArrowHelper;
	private float initialYPosLoveArrows;
	void Start () 
	{
		currentTypeCat = TypeCat.LOVE;
		Initialize();
	}

	void Update () {
		if(firstTime)
		{
			firstTime = false;
			initialPosition = transform.position;
			// Stores the start position and the arrow helper's starting height on the first frame.
			initialYPosLoveArrows = loveArrowHelper.transform.position.y;
		}
		Dragging();
	}

	public void OnDown()
	{
		if(!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1.0f)
		{
			loveArrowHelper.SetActive(true);
			loveArrowHelper.transform.localScale = new Vector3(1, 1, 1) * CameraController.cameraScript.ZoomFactor;
			base.OnDown();
		}
	}

	protected void OnUp()
	{	
		loveArrowHelper.SetActive(false);
		OnUpCat();
	} 

	/// <summary>
	/// Works like the base Dragging, tutorial branch included, except that the arrow helper moves
	/// to the clamped drop point mapped into main camera space.
	/// </summary>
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

					Vector3 iniDragPos = GUICamera.instanceCamera.WorldToScreenPoint(target.position);
					Vector3 finalPos = Camera.main.ScreenToWorldPoint(iniDragPos);
					loveArrowHelper.transform.position = finalPos;
				}
				else
				{
					OnUp();
				}
			}
		}		
	}
}
