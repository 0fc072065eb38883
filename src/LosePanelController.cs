/*
 * Switches the lose panel from its loss message to its time-out message.
 */
using UnityEngine;

public class LosePanelController : MonoBehaviour 
{

	public GameObject panel;
	public GameObject loseText;
	public GameObject timeOutText;
	
	public void SetTimeOutPanel()
	{
		loseText.SetActive(false);
		timeOutText.SetActive(true);	
	}
	
	
}
