/*
 * Arcade dispenser. Start places one draggable cat per type with a positive configured count,
 * checked in the order base, love, triple and duplicator. Each cat goes in the next column, with
 * extra portraits for counts above one. The first Update fills the count labels, duplicator
 * included, and the end of the level hides five labels. It declares its own private helpers with
 * the base names, and the calls made here bind to these.
 */
using UnityEngine;

public class CatMachineControllerArcade : CatMachineController {

	// Use this for initialization
	void Start () 
	{
		// The order of these checks fixes the column order, and listCatTypes gains an entry
		// exactly when a column is used, so list index i and column i stay aligned.
		if(GameManager.Instance.SettingCats.BaseCat > 0)
		{
			listCatTypes.Add(CatTypeID.BaseCat);
			// Types with a zero count get no column, so for example base 0 and love 3 puts the
			// love cat in column 0.
			InstantiateCat(catTypePrefab.baseCat,CatTypeID.BaseCat,GameManager.Instance.SettingCats.BaseCat);
		}
		if(GameManager.Instance.SettingCats.LoveCat > 0)
		{
			listCatTypes.Add(CatTypeID.LoveCat);
			InstantiateCat(catTypePrefab.loveCat,CatTypeID.LoveCat,GameManager.Instance.SettingCats.LoveCat);
		}
		if(GameManager.Instance.SettingCats.TripleCat > 0)
		{
			listCatTypes.Add(CatTypeID.TripleCat);
			InstantiateCat(catTypePrefab.tripleCat,CatTypeID.TripleCat,GameManager.Instance.SettingCats.TripleCat);
		}
		if(GameManager.Instance.SettingCats.DuplicatorCat > 0)
		{
			listCatTypes.Add(CatTypeID.DuplicatorCat);
			InstantiateCat(catTypePrefab.duplicatorCat,CatTypeID.DuplicatorCat,GameManager.Instance.SettingCats.DuplicatorCat);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(firstTime)
		{
			firstTime = false;
			UpdateCatCount();
		}
		
		if(GameManager.Instance.GameStats.EndLevel && !setupFinishedLevel)
		{
			setupFinishedLevel = true;

			// Five labels are hidden however many columns are used, so textCountCatList needs at
			// least five entries.
			for (int i = 0; i < 5; i++) 
			{
				textCountCatList[i].gameObject.SetActive(false);
			}
		}
	}
	
	
	private void InstantiateCat(GameObject cat, CatTypeID catTypeId, int countCats)
	{
		// The cat is created at the current column's anchor and parented to it. It is then given
		// the drag helper, this controller and its column index.
		DroppableBaseCat newCat = ((GameObject)Instantiate(cat, catList[indexColumnCat].transform.position, Quaternion.identity)).GetComponent<DroppableBaseCat>();
		newCat.gameObject.transform.parent = catList[indexColumnCat].transform;
		newCat.Initialize(dragCatIconHelper,  this, indexColumnCat);
		// Only labels of used columns are switched on; UpdateCatCount fills in their text on the
		// first frame.
		textCountCatList[indexColumnCat].gameObject.SetActive(true);
		indexCatType[indexColumnCat] = (int)catTypeId;
		// A count of one needs no portraits, since the spawned cat already stands for it.
		if(countCats > 1)
		{
			SetupFornitureCats(catTypeId,countCats);
		}
		// The column index advances last, so every step above refers to the column being filled.
		indexColumnCat ++;
	}
	
	private void SetupFornitureCats(CatTypeID catID, int countCats)
	{
		// For example, a count of 3 leaves 2, which turns on the first two of this column's four
		// portrait slots.
		countCats --;
		if(countCats > 4)
			countCats = 4;

		for (int i = 0; i < countCats; i++) 
		{
			catListForniture[4 * indexColumnCat + i].SetActive(true);
			tk2dSprite fSprite = catListForniture[4 * indexColumnCat + i].GetComponent<tk2dSprite>();
			fSprite.SetSprite(fSprite.GetSpriteIdByName("portrait"+catID.ToString()));
		}
	}
	
	private void UpdateCatCount()
	{
		//Update remain cats count text
		for (int i = 0; i < listCatTypes.Count; i++) 
		{
			switch(listCatTypes[i])
			{
			case CatTypeID.BaseCat:
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentBaseCat;
				break;
			case CatTypeID.LoveCat:
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentLoveCat;
				break;
			case CatTypeID.TripleCat:
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentTripleCat;
				break;
			case CatTypeID.DuplicatorCat:
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentDuplicatorCat;
				break;
			}
		}
		
	}
	
	public void UpdateCatCount(int index)
	{
		// The label is expected to hold the integer written by UpdateCatCount, and it is lowered
		// by one per call.
		textCountCatList[index].text = ""+((int.Parse(textCountCatList[index].text)-1));
	}
	
	private void OnDrawGizmos()
	{
	}
}
