/*
 * A pause button that toggles GameManager.PauseGame. Clicks are ignored for 0.8 seconds after
 * Start, and once the level has ended the button deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class PauseBotton : MonoBehaviour {
	private bool activeButton = false;

	public void Start(){
		StartCoroutine(TimerActive());
	}

	void Update () {
		if(GameManager.Instance.GameStats.EndLevel == true){
			gameObject.SetActive(false);
		}
	}

	public void OnClick(){
		if(activeButton==true && GameManager.Instance.GameStats.EndLevel == false){
        	GameManager.Instance.PauseGame = !GameManager.Instance.PauseGame;
		}
    }
	
	IEnumerator TimerActive(){
		yield return new WaitForSeconds(0.8f);
		activeButton = true;
	}
}
