/*
 * Replays the title animation each frame in tutorial mode; otherwise it disables itself, playing
 * the hide clip unless this is its first frame.
 */
using UnityEngine;

public class TutorialTittle : MonoBehaviour
{

    private bool firstTime = true;

	// Update is called once per frame
	void Update ()
	{
	    if (GameManager.Instance.SetupInitLevel.tutorialMode)
	    {
            animation.Play();
	    }
        else
	    {
            enabled = false;

	        if (!firstTime)
	        {
                animation.Play("tutTutorialTextHide");
	        }
	    }

        firstTime = false;
	}

}
