using UnityEngine;

public class PowerupPanelController : MonoBehaviour {
	//VARIABLES
	public GameObject powerupPanel; //Powerup Panel
	public GameObject buttonNinja; //Powerup Button
	private tk2dSlicedSprite spriteButton; //Powerup Sprite Button
	[System.NonSerialized]
	public bool powerUpDisabled = false;
	public tk2dTextMesh currentCoinsText; //Total of coins
	private int totalCoins = 0;
	//SINGLETON
	public static PowerupPanelController Instance;

	/// <summary>
	/// First instance wins; later copies leave Instance unchanged.
	/// </summary>
	void Awake(){
		if (Instance == null){
			Instance = this;
		}
	}
	
	void Start()
	{
		spriteButton = buttonNinja.transform.GetChild(0).GetComponent<tk2dSlicedSprite>();
		totalCoins = PlayerPrefsManager.GetTotalCoins();
		currentCoinsText.text = "" + totalCoins;
		//If total coins are lower than the Ninja powerup button will be disabled
		if(totalCoins < 200){
			spriteButton.SetSprite("buttonDisabled_PU_nin");
			buttonNinja.collider.enabled = false;
		}
	}

	void Update () {
		// Once disabled it stays hidden; nothing here resets powerUpDisabled.
		if(powerUpDisabled == true)
			powerupPanel.SetActive(false);
	}

	public void DisablePanel(){
		powerUpDisabled = true;
	}
}
