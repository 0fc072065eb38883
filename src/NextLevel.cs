/*
 * When clicked, loads the level named as next by the level setup, after restoring the time scale,
 * resetting tries and showing the loading screen. The button hides itself on 2_20_level.
 */
using UnityEngine;

public class NextLevel : MonoBehaviour 
{

	public GameObject loadingScreen;
		
	// Use this for initialization
	void Start () {
	
		if ( Application.loadedLevelName == "2_20_level" )
			gameObject.SetActive(false);
	}
	
	 void OnClick()
    {
		if ( GameManager.Instance.SetupInitLevel.NameNextLevel != "" ) {
			Time.timeScale = 1;
			PlayerPrefsManager.ResetTries();
			loadingScreen.SetActive(true);
			Application.LoadLevel(GameManager.Instance.SetupInitLevel.NameNextLevel);
		}
			
	}
}
