/*
 * Drives Chartboost interstitial ads during a level, using counters kept by PlayerPrefsManager.
 * Each frame it checks the win and lose panels. The first time the win panel is active, it counts
 * a win and a try, and shows an ad once wins reach 4 or tries reach 10, resetting both counters.
 * On an active lose panel it shows an ad only when tries have reached 20. The SDK is initialised
 * on enable, paused with the app and destroyed on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CBIngame : MonoBehaviour
{
	private bool panelActived = false;
	public WinPanelController winPanelController;
	public LosePanelController losePanelController;
	
	// Update is called once per frame
	public void Update(){
		
		if(Input.GetKeyUp(KeyCode.Escape)){
			// The SDK gets the back key first; if it handles the key, the rest of this frame is
			// skipped.
			if(Chartboost.CBBinding.onBackPressed()){
			return;
			}
		}
		
		if(!panelActived){
			if(winPanelController.panel.activeSelf)
			{
				PlayerPrefsManager.AddSeasonWin();
				PlayerPrefsManager.AddSeasonTry();
				// panelActived makes the win count once instead of on every frame the panel stays
				// active.
				panelActived = true;
				
				if(PlayerPrefsManager.GetSeasonWins() >= 4 || PlayerPrefsManager.GetSeasonTries() >= 10)
				{
					PlayerPrefsManager.InitializeSeasonWins();
					PlayerPrefsManager.InitializeSeasonTries();
					Chartboost.CBBinding.cacheInterstitial(Chartboost.CBLocation.Default);
					// The ad is cached first and shown by the coroutine after a short delay.
					StartCoroutine(ShowInterstitialTimer());
				}
			}
			else if(losePanelController.panel.activeSelf){
				
				if(PlayerPrefsManager.GetSeasonTries() >= 20)
				{
					PlayerPrefsManager.InitializeSeasonWins();
					PlayerPrefsManager.InitializeSeasonTries();
					Chartboost.CBBinding.cacheInterstitial(Chartboost.CBLocation.Default);
					StartCoroutine(ShowInterstitialTimer());
					// panelActived is set only when an ad is shown, so the lose check repeats each
					// frame until tries reach 20.
					panelActived = true;
				}
			}
			
			
		}
		
	}
	
	private void OnEnable(){
		Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE");
	}

	private void OnApplicationPause(bool paused){
		Chartboost.CBBinding.pause(paused);
	}

	private void OnDisable(){
		Chartboost.CBBinding.destroy();
	}	

	IEnumerator ShowInterstitialTimer(){
		
		yield return new WaitForSeconds(0.05f);
		Chartboost.CBBinding.showInterstitial(Chartboost.CBLocation.Default);
	}
	private void Methods(){
		GUI.enabled = !Chartboost.CBBinding.isImpressionVisible();

		GUI.matrix = Matrix4x4.Scale(new Vector3(2f,2f,2f));
		if(GUILayout.Button("Cache Interstitial")){
			Chartboost.CBBinding.cacheInterstitial(Chartboost.CBLocation.Default);
		}
		if(GUILayout.Button("Show Interstitial")){
			Chartboost.CBBinding.showInterstitial(Chartboost.CBLocation.Default);
		}
		if(GUILayout.Button("Cache More Apps")){
			Chartboost.CBBinding.cacheMoreApps();
		}
		if(GUILayout.Button("Show More Apps")){
			Chartboost.CBBinding.showMoreApps();
		}
	}
}
