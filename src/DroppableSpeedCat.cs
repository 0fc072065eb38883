/*
 * Speed variant of the droppable cat: it sets its type to SPEED and uses the plain drag and drop.
 */
using UnityEngine;

public class DroppableSpeedCat : DroppableBaseCat {

	void Start () 
	{
		currentTypeCat = TypeCat.SPEED;
		Initialize();
	}

	void Update () {
		if(firstTime)
		{
			firstTime = false;
			initialPosition = transform.position;
		}
		Dragging();
	}

	public void OnDown()
	{
		if(!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1.0f)
		{
			base.OnDown();
		}
	}

	protected void OnUp()
	{	
		OnUpCat();
	} 

	/// <summary>
	/// Unlike the base Dragging, it has no tutorial branch and does not reset the target's scale.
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
			if(dragItemScript.isBtnActive)
			{
				greenFloor.SetActive(true);
				target.position = ClampPosition();
				helperIcon.transform.position = transform.position;
				currentPosition = target.position;
			}
			else
			{
				OnUp();
			}
		}		
	}
}
