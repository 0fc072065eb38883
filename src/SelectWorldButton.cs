/*
 * For a non-empty NameLevel, records a season try, resets the time scale to 1 and the tries, shows
 * the loading screen, then loads that scene.
 */
using UnityEngine;

public class SelectWorldButton : MonoBehaviour
{

    public string NameLevel;
    public GameObject loadingScreen;

    void Start()
    {
    }
  

    void onSelectWorldClick()
    {
        if (this.NameLevel != "")
        {
			PlayerPrefsManager.AddSeasonTry();
            Time.timeScale = 1;
			PlayerPrefsManager.ResetTries();
			//Updating loading screen
			loadingScreen.SetActive(true);
            Application.LoadLevel(NameLevel);
        }
    }
}
