/*
 * Turns a level-select button into a scene load. The world index and the button index pick a scene
 * name from one of three LevelList arrays, and a click loads that scene unless the button is
 * locked. LockButton and UnlockButton swap the child sprite, hide or show the stars, and set the
 * flag that the click checks.
 */
using UnityEngine;

public class ButtonLevel : MonoBehaviour 
{
	public int IndexSelectWorld = 0;
	public GameObject bronceStar;
	public GameObject silverStars;
	public GameObject goldStars;
	public GameObject levelStars;
	public string NameLevel;
	public int IndexButton;
	[System.NonSerialized]
	public tk2dSlicedSprite spriteChild;
	public GameObject loadingScreen;
	private bool blockButton = false;


	void Awake()
	{
		// Needs a first child that carries a tk2dSlicedSprite. LockButton and UnlockButton use
		// this reference, so they only work after Awake has run.
		spriteChild = transform.GetChild(0).GetComponent<tk2dSlicedSprite>();
	}
	
	void Update(){
	
	}
	
	void OnSelectLevelClick()
	{
		string SelectedLevel="";
		switch(IndexSelectWorld){
		case 0:
			if(IndexButton< LevelList.ListPreapocalyse.Length)
				SelectedLevel = LevelList.ListPreapocalyse[IndexButton];
			break;
		case 1:
			if(IndexButton< LevelList.ListApocalyse.Length)
				SelectedLevel = LevelList.ListApocalyse[IndexButton];
			break;
		case 2:
			if(IndexButton< LevelList.ListPostapocalyse.Length)
				SelectedLevel = LevelList.ListPostapocalyse[IndexButton];
			break;
		}
		// The name stays empty if the world index is not 0 to 2 or the button index is past the
		// end of the list (for example IndexButton 5 with a four-entry list), so nothing loads.
		// The world is saved before the scene changes.
		if(SelectedLevel != "" && !blockButton)
		{
			loadingScreen.SetActive(true);
			PlayerPrefsManager.SetPlayerPrefs(PlayerPrefsManager.TypeAction.SAVE_ACTION, PlayerPrefsManager.TypePrefs.LASTSELECTEDWORLD_PREF,IndexSelectWorld);
			Application.LoadLevel(SelectedLevel);
		}
	}
	public  void LockButton()	
	{
		spriteChild.SetSprite("selectLevel_lockedLevel");
		levelStars.SetActive(false);
		blockButton = true;
	}
	public  void UnlockButton()
	{
		spriteChild.SetSprite("selectLevel_level");
		levelStars.SetActive(true);
		blockButton = false;
	}

} 
