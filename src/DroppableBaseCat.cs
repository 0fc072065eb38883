/*
 * Lets the player drag a cat icon from the HUD onto the play area and drop it there as a falling
 * cat. Start calls Initialize, Update calls Dragging every frame, and OnDown starts a drag. When
 * the drag item stops reporting an active button, OnUp and OnUpCat spawn the prefab above the
 * screen, notify the campaign or arcade controller, and hide or destroy the icon. Positions move
 * between the GUI camera and the main camera through screen space. The static floor, drag flag and
 * cat type are shared by all droppable cats.
 */
using UnityEngine;
using System.Collections;

public class DroppableBaseCat : MonoBehaviour {
	public enum TypeCat {BASE = 0, BOMB = 1, TRIPLE = 2, LOVE = 3, SPEED = 4, DUPLICATOR = 5}	
	protected bool mIsDragging = false;
	protected bool firstTime = true;
	public GameObject helperIcon;
	public GameObject prefab;
	/// <summary>
	/// Shared by every instance: the first Initialize finds it by name and hides it, and later
	/// instances only fetch its helper script.
	/// </summary>
	public static GameObject greenFloor;
	public GreenFloorHelper greenFloorScript;
	protected Vector3 initialPosition;
	protected Transform mTrans;
	protected Vector3 initialPos;
	protected CatMachineControllerCampaign cMCCampaign;
	protected CatMachineControllerArcade cMCArcade;
	protected tk2dUIDragItem dragItemScript;
	protected Transform target;
	/// <summary>
	/// Last clamped drop point of the cat being dragged, in GUI camera world space.
	/// </summary>
	public static Vector3 currentPosition;
	private tk2dSprite sprite;
	protected float heightFloor = 180.0f;
	protected int indexBar = -1;

	public bool isInTube = false;
	public static bool IS_DRAGGING = false;
	/// <summary>
	/// Each instance that is not in the tube writes this in LateUpdate, so the last one to run sets
	/// it.
	/// </summary>
	public static TypeCat typeCatOnMachine = TypeCat.BASE;
	public TypeCat currentTypeCat = TypeCat.BASE;

	void Awake()
	{
	}

	void Start () 
	{
		Initialize();
	}

	public void Initialize () 
	{
		dragItemScript = GetComponent<tk2dUIDragItem>();

		if(greenFloor == null)
		{
			greenFloor = GameObject.Find("GreenFloor");
			greenFloor.SetActive(false);
		}
		else
		{
			greenFloorScript = greenFloor.GetComponent<GreenFloorHelper>();
		}

		target = transform.GetChild(0);
		
		Vector3 iniDragPos = GUICamera.instanceCamera.camera.WorldToScreenPoint(transform.position);
		initialPos = Camera.main.ScreenToWorldPoint(iniDragPos);

		// The collider starts off, and TimerActive turns it back on after 0.8 seconds.
		collider.enabled = false;
		StartCoroutine(TimerActive());
	}

	public void Initialize(GameObject helperIcon, CatMachineControllerCampaign catMachineController, int indexBar) 
	{
		this.helperIcon = helperIcon;
		cMCCampaign = catMachineController;
		this.indexBar = indexBar;
	}

	public void Initialize(GameObject helperIcon, CatMachineControllerArcade catMachineController, int indexBar) 
	{
		this.helperIcon = helperIcon;
		cMCArcade = catMachineController;
		this.indexBar = indexBar;
	}

	void Update () {
		if(firstTime)
		{
			firstTime = false;
		}

		Dragging();
	}

	void LateUpdate()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -2.0f);

		// Dragging is blocked while paused, while the cat is in the tube, in tutorial mode, or
		// during the ninja power-up. In tutorial mode the tutorial hand drives the drag instead.
		if(Time.timeScale <= 0 || isInTube || GameManager.Instance.SetupInitLevel.tutorialMode
		   	|| PowerUpNinja.powerUpNinjaActived)
		{
			dragItemScript.enabled = false;
			collider.enabled = false;
		}
		else
		{
			dragItemScript.enabled = true;
			collider.enabled = true;
		}

		if(!isInTube)
		{
			typeCatOnMachine = currentTypeCat;
		}

		if(GameManager.Instance.SetupInitLevel.tutorialMode && !isInTube)
		{
			TutorialManager.instance.SetCurrentDroppableCat(this);
		}
	}

	void Dragging()
	{
		if(GameManager.Instance.GameStats.EndLevel)
		{
			helperIcon.SetActive(false);
			gameObject.SetActive(false);
		}

		// In tutorial mode the icon follows the tutorial hand and is never dropped here. Otherwise
		// it follows the drag until the drag item stops reporting an active button, which triggers
		// the drop.
		if(mIsDragging)
		{
			target.localScale = new Vector3(1, 1, 1);

			if(GameManager.Instance.SetupInitLevel.tutorialMode)
			{
				transform.position = TutorialManager.instance.tutorialHand.transform.position;
				target.position = ClampPosition();
				helperIcon.transform.position = transform.position;
				// Tutorial
				currentPosition = target.position;
			}
			else
			{
				if(dragItemScript.isBtnActive)
				{
					greenFloor.SetActive(true);
					target.position = ClampPosition();
					helperIcon.transform.position = transform.position;
					currentPosition = target.position;
				}
				else
				{
					OnUp();
				}
			}
		}
	}

	void OnUp()
	{
		if(GetComponent<CatSkinController>() != null)
		{
			GetComponent<CatSkinController>().CheckEnabledSkins();
		}

		OnUpCat();
	}

	/// <summary>
	/// Keeps the icon inside the playable area and returns a position in GUI camera world space,
	/// with z unchanged. Each axis is tested in main camera space, and an out-of-range value is
	/// replaced by the bound mapped back to GUI space. Example: with the floor at y 0 and
	/// heightFloor 180, a y of 5 becomes floor + 20 and a y of 200 becomes 180 + 10. X stays 15
	/// units inside minX and maxX.
	/// </summary>
	public Vector3 ClampPosition()
	{
		Vector3 screenPos = GUICamera.instanceCamera.camera.WorldToScreenPoint(transform.position);
		Vector3 tempVector = Vector3.zero;
		tempVector.z = transform.position.z;

		if(Camera.main.ScreenToWorldPoint(screenPos).x < CameraController.minX + 15.0f)
		{
			Vector3 pos = Camera.main.WorldToScreenPoint(Vector3.right * CameraController.minX);
			tempVector.x = GUICamera.instanceCamera.camera.ScreenToWorldPoint(pos).x + 15.0f;
		}
		else if(Camera.main.ScreenToWorldPoint(screenPos).x > CameraController.maxX - 15.0f)
		{
			Vector3 pos = Camera.main.WorldToScreenPoint(Vector3.right * CameraController.maxX);
			tempVector.x = GUICamera.instanceCamera.camera.ScreenToWorldPoint(pos).x - 15.0f;
		}
		else
		{
			tempVector.x = transform.position.x;
		}

		if(Camera.main.ScreenToWorldPoint(screenPos).y < greenFloor.transform.position.y + 20.0f)
		{
			Vector3 pos = Camera.main.WorldToScreenPoint(greenFloor.transform.position);
			tempVector.y = GUICamera.instanceCamera.camera.ScreenToWorldPoint(pos).y + 20.0f;
		}
		else if(Camera.main.ScreenToWorldPoint(screenPos).y > heightFloor + greenFloor.transform.position.y + 10.0f)
		{
			Vector3 pos = Camera.main.WorldToScreenPoint(Vector3.up * (heightFloor + greenFloor.transform.position.y));
			tempVector.y = GUICamera.instanceCamera.camera.ScreenToWorldPoint(pos).y + 10.0f;
		}
		else
		{
			tempVector.y = transform.position.y;
		}

		return tempVector;
	}

	public void OnUpCat()
	{
		greenFloor.SetActive(false);
		helperIcon.SetActive(false);
		IS_DRAGGING = false;
		mIsDragging = false;
		
		Vector3 iniDragPos = GUICamera.instanceCamera.camera.WorldToScreenPoint(target.position);
		Vector3 iniPos = Camera.main.ScreenToWorldPoint(iniDragPos);
		Vector3 finalPos = Camera.main.ScreenToWorldPoint(iniDragPos);
		// The spawn point is 40 units above the top edge of the main camera view. The cat then
		// falls toward finalPos, 10 units below the drop point.
		iniPos.y = Camera.main.transform.position.y + Camera.main.GetComponent<tk2dCamera>().ScreenExtents.height / 2 + 40.0f;
		GameObject g = (GameObject)Instantiate(prefab, iniPos, Quaternion.identity);
		g.transform.position = new Vector3(g.transform.position.x, g.transform.position.y, -9.0f);
		g.GetComponent<CatController>().targetPosition = finalPos - Vector3.up * 10.0f;
		// Random.Range with ints excludes the top value, so this yields 0 or 1. A 0 becomes -1,
		// which leaves a direction of -1 or 1.
		g.GetComponent<CatController>().dir = Random.Range(0, 2);

		if(g.GetComponent<CatController>().dir == 0)
		{
			g.GetComponent<CatController>().dir = -1;
		}

		if(cMCCampaign != null)
		{
			cMCCampaign.MoveNextCat();
		}
		else
		{
			cMCArcade.UpdateCatCount(indexBar);
		}
		
		// Arcade icons stay alive for reuse and are hidden only once their count text reaches
		// zero. Campaign icons are destroyed.
		if(cMCArcade != null)
		{
			if(int.Parse(cMCArcade.textCountCatList[indexBar].text) <= 0)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			Destroy(gameObject);
		}

		// Destroy takes effect at the end of the frame, so the target can still be put back under
		// this object at its origin.
		target.parent = transform;
		target.localPosition = Vector3.zero;
	}

	public void OnDown()
	{
		// Requires full game speed, so slow motion blocks a new drag as well as a pause does.
		if(!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1.0f)
		{
			if(!GameManager.Instance.SetupInitLevel.tutorialMode)
			{
				HelperHandAfk.catMoved = true;
			}

			initialPosition = transform.position;
			mIsDragging = true;
			IS_DRAGGING = true;
			helperIcon.SetActive(true);

			// Only an icon with at least four children gets its arrow pointed at this cat's
			// target.
			if(3 < helperIcon.transform.childCount)
			{
				helperIcon.transform.GetChild(3).GetComponent<DragCatIconArrow>().currentDroppableCat = target;
			}
		}
	}

	public void Reset()
	{
		if(!GameManager.Instance.GameStats.EndLevel && Time.timeScale >= 1.0f)
		{
			mIsDragging = false;
			IS_DRAGGING = false;
			helperIcon.SetActive(false);
			target.parent = transform;
			transform.localPosition = Vector3.zero;
			greenFloor.SetActive(false);
		}
	}

	public void ReturnInitialState()
	{	
		transform.position = initialPosition;
		helperIcon.transform.position = initialPosition;
		IS_DRAGGING = false;
		helperIcon.SetActive(false);
	}

	protected void Infect(SimController sim, GameObject cat)
	{
		sim.GetComponent<CatAttacher>().AttachCat(cat);
		cat.GetComponent<CatController>().InfectSim();
		sim.InfectedSimByCat(cat.GetComponent<CatController>().instantZombie);			
	}	

	private IEnumerator TimerActive()
	{
		yield return new WaitForSeconds(0.8f);
		collider.enabled = true;
	}
}
