/*
 * Base class for the cat dispenser. It holds one prefab per cat type, the column anchors, the
 * extra portrait objects and the count labels. listCatTypes is filled by subclasses in column
 * order, so entry i describes label i. On the first Update it writes the remaining base, love and
 * triple counts into those labels, and when the level ends it hides the first five labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatMachineController : MonoBehaviour {

	public enum CatTypeID : int
	{
		BaseCat    = 0,
		LoveCat    = 1,
		TripleCat  = 2,
		DuplicatorCat = 3,
		SpeedCat       = 4,
		bombCat       = 5,
	}

	[System.Serializable]
	public class CatTypePrefab
	{
		public GameObject baseCat;
		public GameObject loveCat;
		public GameObject tripleCat;
		public GameObject duplicatorCat;
		public GameObject speedCat;
		public GameObject bombCat;
	}

    public CatTypePrefab catTypePrefab;
	public List<GameObject> catList;
	public GameObject[] catListForniture;
	public List<tk2dTextMesh> textCountCatList;

	public GameObject dragCatIconHelper;

	public float distancePortrait = 0.25f;

	public int indexColumnCat = 0;

	protected bool firstTime = true;
	/// <summary>
	/// Six column slots, all starting at -1; the arcade subclass writes the type id of each column
	/// it fills.
	/// </summary>
	protected int[] indexCatType = new int[]{-1,-1,-1,-1,-1,-1};
	protected bool setupFinishedLevel = false;

	protected List<CatTypeID> listCatTypes = new List<CatTypeID>();

	// Update is called once per frame
	void Update () 
	{

		if(firstTime)
		{
			firstTime = false;
			UpdateCatCount();
		}

		// setupFinishedLevel makes the label hiding run once per level rather than every frame.
		if(GameManager.Instance.GameStats.EndLevel && !setupFinishedLevel)
		{
			setupFinishedLevel = true;

			for (int i = 0; i < 5; i++) 
			{
				textCountCatList[i].gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// One cat of the column is the spawned object, so only count minus one portraits are shown,
	/// capped at four. Each column owns four consecutive entries starting at 4 times the column
	/// index; for example, 7 cats in column 1 gives 6, capped to 4, which turns on entries 4 to 7.
	/// </summary>
	private void SetupFornitureCats(CatTypeID catID, int countCats)
	{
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
				// Concatenating with the empty string turns the integer count into the label text.
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentBaseCat;
				break;
			case CatTypeID.LoveCat:
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentLoveCat;
				break;
			case CatTypeID.TripleCat:
				textCountCatList[i].text = ""+GameManager.Instance.SettingCats.CurrentTripleCat;
				break;
			}
		}

	}

	public void UpdateCatCount(int index)
	{
		// The label text is parsed, so it must hold an integer; int.Parse throws FormatException
		// otherwise.
		textCountCatList[index].text = ""+((int.Parse(textCountCatList[index].text)-1));
	}

	private void OnDrawGizmos()
	{
	}
}
