/*
 * Each frame, copies GameManager.PauseGame onto four panels. The powerup buttons are only shown
 * while powerups are not disabled, but they are always hidden when the game is not paused.
 */
using UnityEngine;

public class PausePanelController : MonoBehaviour {
    public GameObject panel;
	public GameObject soundPanel;
	public GameObject powerupButtonsPanel;
	public GameObject skinPanel;

	void Update () {

        if (GameManager.Instance.PauseGame){
            panel.SetActive(true);
            soundPanel.SetActive(true);
			if(PowerupPanelController.Instance.powerUpDisabled == false)
				powerupButtonsPanel.SetActive(true);
			skinPanel.SetActive(true);
		} else {
            panel.SetActive(false);
			soundPanel.SetActive(false);
			powerupButtonsPanel.SetActive(false);
			skinPanel.SetActive(false);
		}
    }
}
