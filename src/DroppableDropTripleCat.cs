/*
 * Triple variant of the droppable cat. While it is dragged, two preview cats sit to the left and
 * right of the drop point. Releasing it spawns a prefab whose first three children each fall to
 * their own spot. UpdateCats and OnUp both place cats relative to the drop point in main camera
 * world space. Unlike the base Dragging, this one has no tutorial branch.
 */
using UnityEngine;
using System.Collections;

public class DroppableDropTripleCat : DroppableBaseCat {
	public GameObject catLeft;
	public GameObject catRight;
	/// <summary>
	/// Horizontal offset of each preview cat from the drop point, in main camera world units.
	/// </summary>
	public float spreadOutDistance = 100.0f;

	void Start () 
	{
		currentTypeCat = TypeCat.TRIPLE;
		Initialize();
	}

	void Update () 
	{
		if(firstTime)
		{
			firstTime = false;
			initialPosition = transform.position;
		}

		Dragging();
	}

	/// <summary>
	/// Offsets are applied in main camera space and mapped back to GUI space. With a spread of 100
	/// and a drop point at x 300, the previews sit at x 200 and 400.
	/// </summary>
	private void UpdateCats()
	{
		Vector3 iniDragPos = GUICamera.instanceCamera.camera.WorldToScreenPoint(target.position);
		Vector3 finalPos = Camera.main.ScreenToWorldPoint(iniDragPos);

		// Left
		Vector3 finalPosLeft = finalPos - Vector3.right * spreadOutDistance;
		Vector3 pos = Camera.main.WorldToScreenPoint(finalPosLeft);
		catLeft.transform.position = GUICamera.instanceCamera.camera.ScreenToWorldPoint(pos);

		// Right
		Vector3 finalPosRight = finalPos + Vector3.right * spreadOutDistance;
		pos = Camera.main.WorldToScreenPoint(finalPosRight);
		catRight.transform.position = GUICamera.instanceCamera.camera.ScreenToWorldPoint(pos);
	}

	void OnUp()
	{
		catLeft.SetActive(false);
		catRight.SetActive(false);
		greenFloor.SetActive(false);
		helperIcon.SetActive(false);
		IS_DRAGGING = false;
		mIsDragging = false;
		
		Vector3 iniDragPos = GUICamera.instanceCamera.camera.WorldToScreenPoint(target.position);
		Vector3 iniPos = Camera.main.ScreenToWorldPoint(iniDragPos);
		Vector3 finalPos = Camera.main.ScreenToWorldPoint(iniDragPos);
		iniPos.y = Camera.main.transform.position.y + Camera.main.GetComponent<tk2dCamera>().ScreenExtents.height / 2 + 40.0f;
		GameObject g = (GameObject)Instantiate(prefab, iniPos, Quaternion.identity);
		g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, -9.0f);

		// The prefab needs at least three children. Each one lands at the drop point shifted by
		// its own local x and 10 units down, with a random direction of -1 or 1.
		for(int i = 0; i < 3; ++i)
		{
			g.transform.GetChild(i).GetComponent<CatController>().targetPosition = finalPos + Vector3.right * g.transform.GetChild(i).transform.localPosition.x - Vector3.up * 10.0f;
			g.transform.GetChild(i).GetComponent<CatController>().dir = Random.Range(0, 2);
			
			if(g.transform.GetChild(i).GetComponent<CatController>().dir == 0)
			{
				g.transform.GetChild(i).GetComponent<CatController>().dir = -1;
			}
		}
		
		if(cMCCampaign != null)
		{
			cMCCampaign.MoveNextCat();
		}
		else
		{
			cMCArcade.UpdateCatCount(indexBar);
		}
		
		// Arcade icons are hidden only once their count reaches zero. Campaign icons are
		// destroyed.
		if(cMCArcade != null)
		{
			if(int.Parse(cMCArcade.textCountCatList[indexBar].text) <= 0)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			Destroy(gameObject);
		}

		target.parent = transform;
		target.localPosition = Vector3.zero;
	} 

	void OnDown()
	{
		if(!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1.0f)
		{
			base.OnDown();
		}
	}

	protected void Dragging()
	{
		if(GameManager.Instance.GameStats.EndLevel)
		{
			catLeft.SetActive(false);
			catRight.SetActive(false);
			helperIcon.SetActive(false);
			gameObject.SetActive(false);
		}

		if(mIsDragging)
		{
			// Runs before this frame's clamp, so the previews use the target position left from
			// the previous frame.
			UpdateCats();
			
			if(dragItemScript.isBtnActive)
			{
				catLeft.SetActive(true);
				catRight.SetActive(true);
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

	protected void Infect(SimController sim, GameObject cat)
	{
		sim.GetComponent<CatAttacher>().AttachCat(cat);
		cat.GetComponent<CatController>().InfectSim();
		sim.InfectedSimByCat(cat.GetComponent<CatController>().instantZombie);			
	}

	private IEnumerator TimerActive()
	{
		yield return new WaitForSeconds(0.8f);
		collider.enabled = true;
	}


	/// <summary>
	/// Draws the spread in the scene view from this object's own position, in its world units
	/// rather than the main camera's.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.transform.position, transform.position - Vector3.right * spreadOutDistance);
		Gizmos.DrawLine(transform.transform.position, transform.position + Vector3.right * spreadOutDistance);
		Gizmos.DrawSphere(transform.position - Vector3.right * spreadOutDistance, 5);
		Gizmos.DrawSphere(transform.position + Vector3.right * spreadOutDistance, 5);
	}
}
