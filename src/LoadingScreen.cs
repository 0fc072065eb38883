/*
 * Resets the time scale to normal speed each time the loading screen is enabled.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{

    void OnEnable()
    {
        Time.timeScale = 1.0f;
    }
}
