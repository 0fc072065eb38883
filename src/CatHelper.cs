/*
 * Shows the tutorial that belongs to the cat now at the campaign machine's exit. On the first
 * frame, and whenever UpdateTutorial is called, it plays a change animation. After 0.25 s it
 * activates the matching tutorial and widens the helper sprite to 55 plus that tutorial's width.
 */
using UnityEngine;
using System.Collections;

public class CatHelper : MonoBehaviour {

	public tk2dSlicedSprite spriteCatHelper;
	public GameObject containter;
	public GameObject[] tutorials;

	private CatMachineControllerCampaign catMachineCC;
	private int countCats = 0;
	private bool firstTime = true;
	private float weightAux = 55;
	private float targetWeight = 0;

	void Start () {

		catMachineCC = GetComponent<CatMachineControllerCampaign>();
		for (int i = 0; i < GameManager.Instance.SettingCats.CatCampaingLevel.Length; i++) 
		{
			if(GameManager.Instance.SettingCats.CatCampaingLevel[i] != GameManager.Cats.TypeCat.NONE_CAT)
				countCats++;
		}
		targetWeight = weightAux;
	}

	void Update () 
	{

		if(firstTime)
		{
			firstTime = false;
			UpdateTutorial();
		}

		// The Lerp factor of 10 times deltaTime eases the width, closing about a sixth of the
		// remaining gap per frame at 60 fps.
		spriteCatHelper.dimensions = new Vector2(Mathf.Lerp(spriteCatHelper.dimensions.x, targetWeight, 10 * Time.deltaTime),spriteCatHelper.dimensions.y);
	}

	public void UpdateTutorial()
	{
		containter.animation.Play("catHelper_changeCat");
		StartCoroutine(TimerChangeTutorial());
	}

	IEnumerator TimerChangeTutorial()
	{
		yield return new WaitForSeconds(0.25f);
		// For example, with 3 cats placed, indexColumnCat is 2 and this gives slot 0; after one
		// MoveNextCat it is 1, which gives slot 1.
		int currentCat = countCats - catMachineCC.indexColumnCat - 1;
		// The cat type value minus one is used as the index into tutorials; any other tutorial is
		// hidden.
		int indexCat = (int)GameManager.Instance.SettingCats.CatCampaingLevel[currentCat]-1;
		for (int i = 0; i < tutorials.Length; i++) 
		{

			if(indexCat == (i))
			{
				tutorials[i].SetActive(true);
				float _widthTute = tutorials[i].GetComponent<tk2dSprite>().GetBounds().extents.x * 2;
				targetWeight =  weightAux + _widthTute;
			}
			else
			{
				tutorials[i].SetActive(false);
			}
		}
	}
}
