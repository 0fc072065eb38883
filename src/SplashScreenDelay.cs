/*
 * Waits timeDelay seconds after start, then loads the scene named MainMenu.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenDelay : MonoBehaviour {

	public float timeDelay = 3;

	void Start () {
		StartCoroutine(TimerGoMainMenu());
	}
	
	IEnumerator TimerGoMainMenu() {
		// This wait counts scaled game time, so a zero timeScale stalls it.
		yield return new WaitForSeconds(timeDelay);
		Application.LoadLevel("MainMenu");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
