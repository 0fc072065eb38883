/*
 * Reloads the current level after a 0.5 s loading screen and counts the retry only once per
 * button.
 */
using UnityEngine;
using System.Collections;

public class RetryButton : MonoBehaviour {

	bool clicked = false;
	
	public GameObject loadingScreen;
	
	IEnumerator TimerRestart () {
		
		loadingScreen.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		PlayerPrefsManager.AddTry();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	void OnClick () {
		// WaitForSeconds uses scaled time, so unpausing here lets the restart timer finish.
		Time.timeScale = 1;
		
		if(!clicked){
			PlayerPrefsManager.AddSeasonTry();
			clicked = true;
			
			StartCoroutine(TimerRestart());
		}
	}
}
