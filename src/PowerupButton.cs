/*
 * While the level has not ended, the ninja powerup unpauses the game, sets its static flag, spends
 * 200 coins and disables the powerup panel.
 */
using UnityEngine;

public class PowerupButton : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}

	public void UseNinjaPowerup(){
		if(GameManager.Instance.GameStats.EndLevel == false){
			GameManager.Instance.PauseGame = false;
			PowerUpNinja.powerUpNinjaActived = true;
			PlayerPrefsManager.SubtractTotalCoins(200);
			PowerupPanelController.Instance.DisablePanel();
		}
	}
	public void UseChampionPowerup(){

	}
}
