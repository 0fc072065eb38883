/*
 * Manages Chartboost on the screen where a level starts. It initialises the SDK on enable and
 * forwards pause and back-key events to it. On Start it shows one interstitial, but only when
 * PlayerPrefsManager reports a first visit to the menu, and then clears that flag so later visits
 * skip the ad. Start also resets the season win and try counters that CBIngame counts up during
 * play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CBStartLevel : MonoBehaviour
{
	

	
	// Update is called once per frame
	public void Update(){
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(Chartboost.CBBinding.onBackPressed()){
			return;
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
	
	
	
	void Start(){
		// The ad decision reads only the first-visit flag, so running it before the counter reset
		// does not change it.
		ShowInterstitial();
		
		PlayerPrefsManager.InitializeSeasonWins();
		PlayerPrefsManager.InitializeSeasonTries();
	}
	
	public void ShowInterstitial(){
			if(PlayerPrefsManager.CBIsSeasonFirstTimeMenu()){
				// The flag is cleared before the ad is requested, so loading this screen again
				// shows no further ad.
				PlayerPrefsManager.CBSeasonNoFirstTimeMenu();
				Chartboost.CBBinding.cacheInterstitial(Chartboost.CBLocation.Default);
				StartCoroutine(ShowInterstitialTimer());
			}
	}
	
	
	IEnumerator ShowInterstitialTimer(){
		
		// Waits 0.2 seconds after the cache request before asking to show the ad.
		yield return new WaitForSeconds(0.2f);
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
