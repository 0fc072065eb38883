/*
 * Campaign dispenser, published through a static Instance. Start walks the level's cat list,
 * placing the first cat at the drag point and the rest in tube slots in order. indexColumnCat
 * counts up from -1, so it ends as the number of cats waiting in the tube. The tube is then
 * shifted left by 55 units for each of five slots left empty. MoveNextCat animates the tube, and
 * 0.3 s later it moves slot 0's cat to the drag point and each other cat one slot forward. It then
 * lowers the index and asks CatHelper to refresh its tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CatMachineControllerCampaign : CatMachineController {
	
	public int maxCats = 6;
	public Transform tubeParent;
	private Transform tube;
	public Transform[] tubePoints;
	public Transform dragPoint;

	private CatHelper catHelper;

	public static CatMachineControllerCampaign Instance;
	
	// Use this for initialization
	void Awake () 
	{
		// Set in Awake, before any Start runs; if several instances exist, the last one to wake is
		// kept.
		Instance = this;
	}


	// Use this for initialization
	void Start () 
	{
		catHelper = GetComponent<CatHelper>();
		// A value of -1 means no cat is placed yet, which is how the first valid entry is routed
		// to the drag point.
		indexColumnCat = -1;
		for (int i = 0; i < GameManager.Instance.SettingCats.CatCampaingLevel.Length; i++) 
		{
			switch(GameManager.Instance.SettingCats.CatCampaingLevel[i])
			{
			// Types without a case here, such as NONE_CAT, are skipped and take no slot.
			case GameManager.Cats.TypeCat.BASE_CAT:
				listCatTypes.Add(CatTypeID.BaseCat);
				if(indexColumnCat < 0)
				{
					InstantiateFirstCat(catTypePrefab.baseCat,CatTypeID.BaseCat);
				}
				else
				{
					InstantiateCat(catTypePrefab.baseCat,CatTypeID.BaseCat);
				}
				break;
			case GameManager.Cats.TypeCat.LOVE_CAT:
				listCatTypes.Add(CatTypeID.LoveCat);
				if(indexColumnCat < 0)
				{
					InstantiateFirstCat(catTypePrefab.loveCat,CatTypeID.LoveCat);
				}
				else
				{
					InstantiateCat(catTypePrefab.loveCat,CatTypeID.LoveCat);
				}
				break;
			case GameManager.Cats.TypeCat.TRIPLE_CAT:
				listCatTypes.Add(CatTypeID.TripleCat);
				if(indexColumnCat < 0)
				{
					InstantiateFirstCat(catTypePrefab.tripleCat,CatTypeID.TripleCat);
				}
				else
				{
					InstantiateCat(catTypePrefab.tripleCat,CatTypeID.TripleCat);
				}
				break;
			case GameManager.Cats.TypeCat.DUPLICATOR_CAT:
				listCatTypes.Add(CatTypeID.DuplicatorCat);
				if(indexColumnCat < 0)
				{
					InstantiateFirstCat(catTypePrefab.duplicatorCat,CatTypeID.DuplicatorCat);
				}
				else
				{
					InstantiateCat(catTypePrefab.duplicatorCat,CatTypeID.DuplicatorCat);	
				}
				break;
			case GameManager.Cats.TypeCat.SPEED_CAT:
				listCatTypes.Add(CatTypeID.SpeedCat);
				if(indexColumnCat < 0)
				{
					InstantiateFirstCat(catTypePrefab.speedCat,CatTypeID.SpeedCat);
				}
				else
				{
					InstantiateCat(catTypePrefab.speedCat,CatTypeID.SpeedCat);	
				}
				break;
			case GameManager.Cats.TypeCat.BOMB_CAT:
				listCatTypes.Add(CatTypeID.bombCat);
				if(indexColumnCat < 0)
				{
					InstantiateFirstCat(catTypePrefab.bombCat,CatTypeID.bombCat);
				}
				else
				{
					InstantiateCat(catTypePrefab.bombCat,CatTypeID.bombCat);	
				}
				break;
			}
		}
			
		//setup tube position
		tube = tubeParent.GetChild(0);
			// For example, 3 cats leave indexColumnCat at 2, so the tube moves 55 × 3 = 165 units
			// left.
			tube.position = new Vector3(tube.position.x -55*(5-indexColumnCat),tube.position.y , tube.position.z);
	}

	// Update is called once per frame
	void Update () 
	{

		//Check dragging

		if(DroppableBaseCat.IS_DRAGGING)
		{
			// While any cat is dragged, the exit animation is stopped; idle restarts once nothing
			// is playing.
			dragPoint.parent.animation.Stop();
		}
		else if(!dragPoint.parent.animation.isPlaying)
		{
			// After the last cat leaves, indexColumnCat is -1, so the idle animation is not
			// restarted.
			if(0 <= indexColumnCat)
			{
				dragPoint.parent.animation.Play("exitMachineIdle");
			}
		}
   		
		if(GameManager.Instance.GameStats.EndLevel && !setupFinishedLevel)
		{
			setupFinishedLevel = true;
		}
	}


	private void InstantiateFirstCat(GameObject cat, CatTypeID catTypeId)
	{
		DroppableBaseCat newCat = ((GameObject)Instantiate(cat, dragPoint.transform.position, Quaternion.identity)).GetComponent<DroppableBaseCat>();
		newCat.gameObject.transform.parent = dragPoint.transform;
		// The first cat receives -1, because the index is only raised afterwards.
		newCat.Initialize(dragCatIconHelper, this, indexColumnCat);
		indexColumnCat ++;
	}

	private void InstantiateCat(GameObject cat, CatTypeID catTypeId)
	{
		DroppableBaseCat newCat = ((GameObject)Instantiate(cat, tubePoints[indexColumnCat].transform.position, Quaternion.identity)).GetComponent<DroppableBaseCat>();
		newCat.gameObject.transform.parent = tubePoints[indexColumnCat].transform;
		newCat.Initialize(dragCatIconHelper,  this, indexColumnCat);
		// isInTube marks cats that are still waiting; TimerSetParents clears it when a cat reaches
		// the drag point.
		newCat.isInTube = true;
		indexColumnCat ++;
	}


	/// <summary>
	/// With cats still in the tube, this shifts them forward. Otherwise it hides the exit and drops
	/// the index to -1, which also stops the idle animation in Update.
	/// </summary>
	public void MoveNextCat()
	{
		//Engage next cat
		if(0 < indexColumnCat)
		{
			tubeParent.animation.Play("tubeVibrate");
			dragPoint.parent.animation.Play("exitMachineNextCat");
			for (int i = 0; i < indexColumnCat; i++) 
			{
				// Slot i plays the animation numbered i+1, so slot 0 uses "nextSlotTube01".
				tubePoints[i].animation.Play("nextSlotTube0" + (i+1));
				tubePoints[i].animation.Play("nextSlotTube0" + (i+1));
				//--script to setup space between cats
				tubePoints[i].GetChild(0).localPosition = Vector3.zero;
			}

			// Reparenting is delayed so the slot animations can run first; the index stays
			// unchanged until then.
			StartCoroutine(TimerSetParents());
		}
		else
		{
			dragPoint.parent.animation.Play("exitMachineHide");
			indexColumnCat --;
		}
	}

	IEnumerator TimerSetParents()
	{
		yield return new WaitForSeconds(0.3f);

		dragPoint.animation.Play("slotExitNextCat");
		for (int i = 0; i < indexColumnCat; i++) 
		{
			if(i == 0)
			{
				// Going upward from slot 0 works because each slot's cat has already left before
				// the next one is moved into it.
				tubePoints[0].GetChild(0).GetComponent<DroppableBaseCat>().isInTube = false;
				tubePoints[0].GetChild(0).parent = dragPoint;
				dragPoint.GetChild(0).localPosition = Vector3.zero;
				dragPoint.GetChild(0).localScale = new Vector3(1.0f,1.0f,1.0f);
			}
			else
			{
				// Each later cat is moved one slot forward and keeps the zero local position set
				// in MoveNextCat.
				tubePoints[i].GetChild(0).parent = tubePoints[i-1];
			}
		}

		// The index drops only after the loop, so the loop covers every waiting cat. For example,
		// 2 becomes 1, which points CatHelper at the next cat.
		indexColumnCat --;
		catHelper.UpdateTutorial();
	}

}
