/*
 * Handles Escape on the main menu: it closes the credits panel if it is open, otherwise it quits
 * the application.
 */
using UnityEngine;
using System.Collections;

public class MainMenuBack : MonoBehaviour 
{
	private bool enable = true;
	
	
	public GameObject creditPanel;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		if ( enable ) {
			
			if (Input.GetKeyUp (KeyCode.Escape)) 
			{
				// TimerEnable clears enable for one second, so repeated presses are not handled
				// back to back.
				StartCoroutine(TimerEnable());	
				if ( creditPanel.activeSelf ) 
				{
					creditPanel.SetActive(false);		
				}
				else
					Application.Quit();
				
			}
		}
	}
	
	
	IEnumerator TimerEnable()
	{
		enable = false;
		yield return new WaitForSeconds(1.0f);
		enable = true;
	}
	
	
}
