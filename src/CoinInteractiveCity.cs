/*
 * Drives one coin dropped in the city. It is launched with a random velocity, bounces once at a
 * randomized landing height and breaks on the second landing unless it is collected first. A
 * click, or the coinFromLastSim flag, moves it into the GUI layer and pulls it toward the CoinGUI
 * counter, where it adds one to the level's coins. CoinGUI tracks the coin from Start until it
 * breaks.
 */
using UnityEngine;
using System.Collections;

public class CoinInteractiveCity : MonoBehaviour {
	
	bool onPickUP = false;
	float speedPickUp = 3;
	
	private Vector3 positionCoinGUI;
	private Vector3 positionCoinGUIAux;
	
	float timeDead = 0.5f;
	float distanceAB = 0;
	float contSpeed = 0;	
	
	bool picked = false;
	bool dead = false;
	
	/// <summary>
	/// Set from outside to collect the coin on the next Update, which skips the checks OnClick
	/// makes.
	/// </summary>
	public bool coinFromLastSim = false;
	
	/// <summary>
	/// Multiplies the horizontal launch speed, so its sign picks the side and zero launches the
	/// coin straight up.
	/// </summary>
	public int directionSpawn = 0;
	
	public Vector3 currentSpeed;
	
	private bool secondPhase = false;
	
	/// <summary>
	/// 0 before the first bounce, 1 before the breaking landing and 2 once broken, when the switch
	/// no longer moves the coin.
	/// </summary>
	private int indexState = 0;
	
	public float initialY;
	
	float finalY = 175;
	
	public GameObject shinyEffectPrefab01;
	
	public GameObject shinyEffectPrefab02;
	
	void Start() {
		
		// The integer Random.Range excludes its upper bound, so dirX is 20, 40, 60 or 80 times
		// directionSpawn and the upward speed is 360 to 490.
		int dirX = Random.Range(1,5) * 20 * directionSpawn;
		
		int dirY = Random.Range(1,15) * 10;
		
		currentSpeed = new Vector3(dirX, 350+dirY);
		
		if(GameManager.Instance.SetupInitLevel.VariousHeights){
			initialY = 535;
		} else {
			initialY = 185;
		}
		
		// Lowers the landing height by 20 to 130, for example 185 - 60 = 125.
		initialY -= Random.Range(2,14)*10;
		
		CoinGUI.AddCoin(transform);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(coinFromLastSim){
			picked = true;
			PickUp();
			coinFromLastSim = false;
		}
		
		if(onPickUP){
			
			// The lerp factor grows by 0.001 every frame, so the pull toward the counter gets
			// stronger the longer the flight lasts.
			contSpeed += 0.001f;
			
			float x = Mathf.Lerp(transform.position.x, 
			positionCoinGUI.x, 
			Time.deltaTime * speedPickUp + contSpeed);

			float y = Mathf.Lerp(transform.position.y, 
			positionCoinGUI.y, 
			Time.deltaTime * speedPickUp + contSpeed);

			transform.position = new Vector3(x, y, transform.position.z);
			
			transform.RotateAround(positionCoinGUI, Vector3.back, 100 * Time.deltaTime + contSpeed*150);
			
			// dead stops a new destroy timer from starting on each frame the coin stays within 20
			// units during the delay.
			if(Vector3.Distance(transform.position, positionCoinGUI) < 20){
				if(!dead){
					StartCoroutine( TimerDestroy() );
				}
			}
			
		} else {
			
			switch(indexState){
				
			case 0:
				
				// Only a falling coin counts as landing, so a rising coin can pass initialY
				// without bouncing.
				if(transform.position.y <= initialY && currentSpeed.y < 0){
					
					currentSpeed.y = 250;
					indexState ++;
				} else {
					transform.position += currentSpeed * Time.deltaTime;
					// Gravity takes 10 units of speed per frame and is not scaled by deltaTime.
					currentSpeed += Vector3.down * 10f;
				}
			break;
				
			case 1:
			
				if(transform.position.y <= initialY && currentSpeed.y < 0){
					indexState ++;
					CoinGUI.RemoveCoin(transform);
					StartCoroutine(TimerBrokeDestroy());				
					SpawnBrokenEffect();
				} else {
					transform.position += currentSpeed * Time.deltaTime;
					currentSpeed += Vector3.down * 10f;
				}
			break;
			}
						
		}
		ControlZ();
	}
	
	void ControlZ(){
		
		// Depth follows the landing height. distZ = floorZ - initialY, so a lower landing point
		// moves z further below FarZSim, and the result is clamped between FarZ - WidthFloor and
		// FarZ.
		float floorZ = GameManager.Instance.SimSetupSettings.ListFloorLimit[0,1];
		
		float distZ = floorZ - initialY;
		
		float farZSim = GameManager.Instance.SimSetupSettings.FarZSim - distZ;
		
		farZSim = Mathf.Clamp(farZSim, 
		                      GameManager.Instance.SimSetupSettings.FarZ - 
		      GameManager.Instance.SimSetupSettings.WidthFloor,
		                      GameManager.Instance.SimSetupSettings.FarZ);
		
		transform.position = new Vector3 (transform.position.x, transform.position.y, farZSim);
		
	}
	
	
	/// <summary>
	/// Runs after Update's ControlZ, so during the flight to the counter z is pinned at the
	/// counter's z minus 6.5.
	/// </summary>
	void LateUpdate() {
		if(onPickUP){
			transform.position = new Vector3(transform.position.x, transform.position.y, -6.5f + positionCoinGUI.z);
		}
	}
	
	public void OnClick() {
		// Ignored once picked, while the game is paused with timeScale 0, or after the level has
		// ended.
		if(!picked && Time.timeScale > 0 && !GameManager.Instance.GameStats.EndLevel){
			picked = true;
			PickUp();
		}
	}
	
	private void PickUp() {
		
		onPickUP = true;
		transform.localScale *= CameraController.cameraScript.ZoomFactor;
		
		transform.parent = CoinGUI.instance;
		
		positionCoinGUI = CoinGUI.instance.position;
		
		distanceAB = Vector3.Distance(positionCoinGUI, transform.position);
		
		// Going through screen space keeps the coin at the same spot on screen when it moves from
		// the main camera's world to the GUI camera's world.
		Vector3 screenCameraBackground = Camera.main.camera.WorldToScreenPoint(transform.position);
		
		transform.position = GUICamera.instanceCamera.ScreenToWorldPoint(screenCameraBackground);
		
		gameObject.layer = LayerMask.NameToLayer("GUI");
		
		transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("GUI");
		
	}
	
	IEnumerator TimerDestroy() {
		dead = true;
		// Waits timeDead, 0.5 s, before counting the coin.
		yield return new WaitForSeconds(timeDead);
		
		GameManager.Instance.GameStats.LevelCoins += 1;
		
		SpawnShinyEffect();
		
		Destroy(gameObject);
		
	}
	
	IEnumerator TimerBrokeDestroy() {
		
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("broke");
		
		yield return new WaitForSeconds(0.25f);
		
		Destroy(gameObject);
		
	}
	
	void SpawnBrokenEffect(){
		GameObject brokeEffect;
		
		// Six fragments with random rotations about z, parented to the coin's parent so they are
		// not destroyed with the coin.
		for(int cont = 0; cont < 6; cont ++){
			brokeEffect = (GameObject)Instantiate(shinyEffectPrefab02, transform.position, Quaternion.AngleAxis(Random.Range(0,359),Vector3.forward));
			
			brokeEffect.layer = LayerMask.NameToLayer("Default");
			brokeEffect.transform.parent = transform.parent;
		}
	}
	
	void SpawnShinyEffect(){
		GameObject shinyEffect;
		
		for(int cont = 0; cont < 6; cont ++){
			
			shinyEffect = (GameObject)Instantiate(shinyEffectPrefab01, transform.position, Quaternion.AngleAxis(Random.Range(0,359),Vector3.forward));
			shinyEffect.transform.parent = transform.parent;
			shinyEffect.transform.position = new Vector3(shinyEffect.transform.position.x, shinyEffect.transform.position.y, -297);
		}
	}
	
	void OnDrawGizmos() {
	
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, 75);
		
	}
	
}
