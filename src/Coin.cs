/*
 * A coin that flies out in a random arc, bounces once at a raised floor height and breaks on its
 * second landing unless clicked first. Start registers it with CoinGUI, whose touch handler calls
 * OnClick. Picking up reparents it under the CoinGUI transform, moves it into GUI camera space and
 * pulls it toward that point until it is within 20 units, when TimerDestroy adds it to LevelCoins
 * and spawns shiny effects. The onPickUP flag switches Update from the bounce states to this
 * homing motion.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour 
{
	Vector3 positionCoinGUI;
	Vector3 positionCoinGUIAux;

	public Vector3 currentSpeed;
	public float initialY;

	public GameObject shinyEffectPrefab01;
	public GameObject shinyEffectPrefab02;

	float creationTime;

	bool onPickUP				=	false;
	float speedPickUp			=	3.0f;
	float timeDead				=	0.5f;
	float distanceAB			=	0.0f;
	float contSpeed				=	0.0f;
	bool picked					=	false;
	bool dead					=	false;

	public bool coinFromLastSim	=	false;
	public int directionSpawn	=	0;

	bool secondPhase			=	false;
	int indexState				=	0;

	// Use this for initialization
	void Start () 
	{
		// Integer Random.Range excludes its maximum, so speedX is 25, 50, 75 or 100 times
		// directionSpawn (0 gives a straight launch) and the vertical speed is 560 to 590.
		int speedX				=	Random.Range(1, 5) * 25 * directionSpawn;
		int speedYExtra			=	Random.Range(1, 5) * 10;
		currentSpeed			=	new Vector3(speedX, 550 + speedYExtra, 0.0f);

		initialY				=	transform.position.y;
		// The landing height sits 10 to 35 units above the spawn point, because Random.Range(2, 8)
		// gives 2 to 7, times 5.
		initialY				+=	Random.Range(2, 8) * 5;

		// Needs CoinGUI.listCoins to exist already, since AddCoin adds to it directly.
		CoinGUI.AddCoin(transform);

		creationTime			=	Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// When the level ends, a coin younger than 2 seconds is counted and destroyed at once
		// instead of finishing its arc.
		if (GameManager.Instance.GameStats.EndLevel && Time.time - creationTime < 2.0f)
		{
			CoinGUI.RemoveCoin(transform);
			GameManager.Instance.GameStats.LevelCoins	+=	1;
			SpawnShinyEffect();
			Destroy(gameObject);
		}

		// When set, the coin is collected on its first Update; clearing the flag makes PickUp run
		// once.
		if (coinFromLastSim)
		{
			picked				=	true;
			PickUp();
			coinFromLastSim		=	false;
		}

		if (onPickUP)
		{
			// contSpeed grows by 0.001 each frame and is added to the Lerp factor, so the pull
			// tightens: at 60 fps the first step closes about 5% of the gap, the hundredth about
			// 15%.
			contSpeed			+=	0.001f;

			float posX			=	Mathf.Lerp(transform.position.x, positionCoinGUI.x, Time.deltaTime * speedPickUp + contSpeed);
			float posY			=	Mathf.Lerp(transform.position.y, positionCoinGUI.y, Time.deltaTime * speedPickUp + contSpeed);

			transform.position	=	new Vector3(posX, posY, transform.position.z);
			transform.RotateAround(positionCoinGUI, Vector3.back, 100.0f * Time.deltaTime + contSpeed * 150.0f);

			if (Vector3.Distance(transform.position, positionCoinGUI) < 20.0f)
			{
				// TimerDestroy sets dead before it waits, so later frames inside the 20-unit
				// radius do not start a second timer.
				if (!dead)
				{
					StartCoroutine(TimerDestroy());
				}
			}
		}
		else
		{
			switch (indexState)
			{
				case 0:
					// Gravity takes 10 units per second from the speed each frame, not scaled by
					// deltaTime. The first descent to initialY resets vertical speed to 250 for a
					// smaller bounce and keeps the x speed.
					if (transform.position.y <= initialY && currentSpeed.y < 0.0f)
					{
						currentSpeed.y		=	250.0f;
						indexState++;
					}
					else
					{
						transform.position	+=	currentSpeed * Time.deltaTime;
						currentSpeed		+=	Vector3.down * 10.0f;
					}
					break;
				case 1:
					// The second landing breaks the coin: it leaves CoinGUI's list, so it can no
					// longer be clicked, and state 2 idles until TimerBrokeDestroy removes it.
					if (transform.position.y <= initialY && currentSpeed.y < 0.0f)
					{
						indexState++;
						CoinGUI.RemoveCoin(transform);
						StartCoroutine(TimerBrokeDestroy());
						SpawnBrokenEffect();
					}
					else
					{
						transform.position	+=	currentSpeed * Time.deltaTime;
						currentSpeed		+=	Vector3.down * 10.0f;
					}
					break;
				case 2:
					break;
			}
		}
	}

	void LateUpdate()
	{
		if (onPickUP)
		{
			// Runs after Update's movement and holds the picked coin at the GUI point's z minus
			// 6.5.
			transform.position	=	new Vector3(transform.position.x, transform.position.y, -6.5f + positionCoinGUI.z);
		}
	}

	void ControlZ()
	{
		float floorLimit		=	GameManager.Instance.SimSetupSettings.ListFloorLimit[0, 1];
		float distanceFloor		=	floorLimit - initialY;
		float posZ				=	GameManager.Instance.SimSetupSettings.FarZSim - distanceFloor;

		posZ					=	Mathf.Clamp(posZ,
												GameManager.Instance.SimSetupSettings.FarZ - GameManager.Instance.SimSetupSettings.WidthFloor,
												GameManager.Instance.SimSetupSettings.FarZ);

		transform.position		=	new Vector3(transform.position.x, transform.position.y, posZ);
	}

	public void OnClick()
	{
		// Ignored when already picked, while paused (timeScale 0) or after the level has ended.
		if (!picked && 0.0f < Time.timeScale && !GameManager.Instance.GameStats.EndLevel)
		{
			picked		=	true;
			PickUp();
		}
	}

	void PickUp()
	{
		onPickUP					=	true;

		// The zoom scaling and the screen-space remap keep the coin's on-screen size and place as
		// it moves from the main camera to the GUI camera.
		transform.localScale		*=	CameraController.cameraScript.ZoomFactor;
		transform.parent			=	CoinGUI.instance;

		positionCoinGUI				=	CoinGUI.instance.position;
		distanceAB					=	Vector3.Distance(positionCoinGUI, transform.position);

		Vector3 screenPos			=	Camera.main.WorldToScreenPoint(transform.position);
		transform.position			=	GUICamera.instanceCamera.ScreenToWorldPoint(screenPos);

		gameObject.layer						=	LayerMask.NameToLayer("GUI");
		transform.GetChild(0).gameObject.layer	=	LayerMask.NameToLayer("GUI");
	}

	IEnumerator TimerDestroy()
	{
		dead		=	true;

		yield return new WaitForSeconds(timeDead);

		GameManager.Instance.GameStats.LevelCoins	+=	1;
		SpawnShinyEffect();
		Destroy(gameObject);
	}

	IEnumerator TimerBrokeDestroy()
	{
		transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("broke");

		yield return new WaitForSeconds(0.25f);

		Destroy(gameObject);
	}

	void SpawnBrokenEffect()
	{
		GameObject effect;

		// Six particles with random z rotations of 0 to 358 degrees, parented to the coin's parent
		// so destroying the coin leaves them.
		for (int i = 0; i < 6; i++)
		{
			effect					=	(GameObject) Instantiate(shinyEffectPrefab02,
														transform.position,
														Quaternion.AngleAxis(Random.Range(0, 359), Vector3.forward));
			effect.layer			=	LayerMask.NameToLayer("Default");
			effect.transform.parent	=	transform.parent;
		}
	}

	void SpawnShinyEffect()
	{
		GameObject effect;

		for (int i = 0; i < 6; i++)
		{
			effect						=	(GameObject) Instantiate(shinyEffectPrefab01,
															transform.position,
															Quaternion.AngleAxis(Random.Range(0, 359), Vector3.forward));
			effect.transform.parent		=	transform.parent;
			// Shiny effects always go to z -297, whatever the coin's depth.
			effect.transform.position	=	new Vector3(effect.transform.position.x, effect.transform.position.y, -297.0f);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color	=	Color.yellow;
		// The 75-unit radius matches the click radius in CoinGUI.OnTouch.
		Gizmos.DrawWireSphere(transform.position, 75.0f);
	}
}
