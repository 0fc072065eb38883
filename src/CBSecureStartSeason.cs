using UnityEngine;
public class CBSecureStartSeason : MonoBehaviour {
					
	
	
	// Use this for initialization
					void Start () {
						
							// Marks the next level start as a first time, so CBStartLevel will
							// show one interstitial.
							PlayerPrefsManager.CBSeasonFirstTimeMenu();
						
					}
					
					// Update is called once per frame
					void Update () {
						
					}
}
