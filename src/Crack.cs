/*
 * A floor opening that drops Sims to another level once it is open. Start reads TypeCrack and sets
 * the open state, timings, fall distance and a vertical height band, and for interactive kinds it
 * also finds a click icon. OnItemClick calls Open, which starts a Spine animation or swaps visible
 * objects and sets isAnimating. Update then counts time so that isOpen turns true after timeOpen.
 * While the crack is open, OnTriggerStay moves a Sim that stands inside the band onto the crack,
 * fills in its fall setup and switches it to SIM_FALL. Before that it frees any victim the Sim was
 * infecting.
 */
using UnityEngine;
using Spine;

public class Crack : MonoBehaviour {

	//VARIABLES
	public enum TCrack
	{
		NONE_CRACK,
		SEWER_CRACK,
		HOLE_CRACK,
		GRILLE_CRACK,
		TRAPDOOR_CRACK,
		CRACK_CRACK,
		AIR_CRACK,
		HOLE_BUNKER_CRACK,
		EXIT_CRACK
	}

	/// <summary>
	/// Start chooses its setup from this value. NONE_CRACK matches no case, so it stays closed and
	/// non-interactive, and only instantOpen can open it.
	/// </summary>
	public TCrack TypeCrack;
	private int numberFloor=0;
	private GameObject interactiveIcon;
	private SkeletonAnimation sklAnimIcon;
	private bool isInteractive=false;
	/// <summary>
	/// Copied into the Sim's fall setup. It is 200 for the sewer, hole and exit kinds, and
	/// SimSetupSettings.FloorDistance for the others.
	/// </summary>
	private	float distanceFall=0;
	private bool isAnimated=false;
    public bool StartOpen = false;
	/// <summary>
	/// Seconds after opening begins at which the icon deactivates. timeOpen is the point at which
	/// Sims can fall. For the sewer, 0.83 / 3 gives about 0.28, so it becomes passable well before
	/// the animation ends.
	/// </summary>
	private float timeAnim=0;
	private float timeOpen =0;
	private float updateTAnim=0;
    public GameObject[] ListVisibleElements;
    public GameObject[] ListInvisibleElements;
    private bool enableCrack=false;
	
	
	private BoxCollider triggerCrack;
	protected SkeletonAnimation sklAnimCrack;
	private bool isOpen=false;
	private string nameAnim;
	private bool isAnimating;
    public float OffsetUpHeight = 0;
    public float OffsetDownHeight = 0;
	/// <summary>
	/// A Sim's y must lie within bottomHeightSim..upperHeightSim to fall. The band is computed once
	/// in Start from the crack's own y, so moving the crack later does not move the band.
	/// </summary>
	private float upperHeightSim;
	private float bottomHeightSim;
    public GameObject PrefabExplodeParticles;
    private bool enableParticles = false;
	private GameObject instExplodeP;
    public Transform TransformExit;
    public AudioClip OpenCrackSound;
    public AudioClip ExplodeCrackSound;

	//PROPETIES
	public int NumberFloor{
		get{
			return numberFloor;	
		}
		set{
			numberFloor = value;
		}
	}
	
	public bool IsOpen{
		get{
			return isOpen;	
		}
		set{
			isOpen = value;
		}
	}

	// Use this for initialization
	void Start () {
		triggerCrack = this.transform.GetComponent<BoxCollider> ();
		updateTAnim = 0;
		isAnimating = false;
		string cracName = "";
		switch (TypeCrack) {
		case TCrack.SEWER_CRACK:
			cracName = "sewerObject";
			isOpen = false;
			isInteractive = true;
			nameAnim = "open";
			timeAnim = 0.83f;
			timeOpen = timeAnim/3;
			distanceFall = 200;
			isAnimated = true;
			numberFloor = 0;
			upperHeightSim = this.transform.position.y;
			// Example: a sewer at y = 100 accepts Sims with y from 20 to 100.
			bottomHeightSim = this.transform.position.y - 80;
			break;
		case TCrack.HOLE_CRACK:
			isAnimated = false;
			distanceFall = 200;
			isInteractive = false;
			isOpen = true;
			numberFloor = 0;
			// If OffsetDownHeight is greater than OffsetUpHeight, the band is empty and no Sim
			// ever falls here.
			upperHeightSim = this.transform.position.y +OffsetUpHeight;
			bottomHeightSim = this.transform.position.y +OffsetDownHeight;
			break;
		case TCrack.HOLE_BUNKER_CRACK:
			isAnimated = false;
			distanceFall = GameManager.Instance.SimSetupSettings.FloorDistance;
			isInteractive = false;
			isOpen = true;
			numberFloor = 1;
			upperHeightSim = this.transform.position.y+ 80;
			bottomHeightSim = this.transform.position.y+ -100;
			break;
		case TCrack.TRAPDOOR_CRACK:
			cracName = "trapDoorClose";
			isOpen = false;
			isInteractive = true;
			timeOpen = 0.2f;
			timeAnim = timeOpen;
			distanceFall = GameManager.Instance.SimSetupSettings.FloorDistance;
			isAnimated = false;
			upperHeightSim = this.transform.position.y+OffsetUpHeight;
			bottomHeightSim = this.transform.position.y+OffsetDownHeight;
			numberFloor= 1;
			break;
		case TCrack.CRACK_CRACK:
			cracName = "crackCloseObject";
			isOpen = false;
			isInteractive = false;
			distanceFall = GameManager.Instance.SimSetupSettings.FloorDistance;
			isAnimated = false;
			timeAnim = 0.2f;
			timeOpen = 0.2f;
			numberFloor = 1;
			upperHeightSim = this.transform.position.y;
			bottomHeightSim = this.transform.position.y - 70;
			break;
		case TCrack.AIR_CRACK:
			cracName = "air";
			isOpen = false;
			isInteractive = false;
			timeAnim = 0.2f;
			timeOpen = timeAnim;
			distanceFall = GameManager.Instance.SimSetupSettings.FloorDistance;
			isAnimated = false;
			numberFloor= 1;
			upperHeightSim = this.transform.position.y+17;
			bottomHeightSim = this.transform.position.y - 60;
			break;
		case TCrack.EXIT_CRACK:
			isAnimated = false;
			distanceFall = 200;
			isInteractive = false;
			isOpen = true;
			numberFloor = 0;
			upperHeightSim = this.transform.position.y +OffsetUpHeight;
			bottomHeightSim = this.transform.position.y +OffsetDownHeight;
			break;
		}
		
		// Only the sewer kind sets isAnimated. The other kinds leave sklAnimCrack null, so
		// changeAnim and playAnim do nothing for them.
		if(isAnimated){	
			Transform cracEscapeFather = this.transform.FindChild(cracName);
			if(cracEscapeFather!=null){
				 sklAnimCrack = cracEscapeFather.transform.GetComponentInChildren<SkeletonAnimation>();
			}	
		}
		
		if(isInteractive){
			interactiveIcon = this.transform.FindChild("IntercativeIcon").gameObject;
			if(interactiveIcon != null){
				sklAnimIcon = interactiveIcon.transform.GetComponentInChildren<SkeletonAnimation>();	
			}
		}
		
		// This runs last because instantOpen needs the skeleton and icon found above.
		if(StartOpen){
			instantOpen();	
		}
	}
	
	// Update is called once per frame
	void Update () {
		// After Open sets isAnimating, elapsed time is added each frame. Once it passes timeOpen,
		// isOpen is set, and once it passes timeAnim, the icon switches to "deactivate".
		if(isAnimating){		
			updateTAnim+= Time.deltaTime;
			if(updateTAnim >= timeAnim){
				enableIcon(false);
				isAnimating = false;
			}
			
			if(updateTAnim >= timeOpen){
				isOpen=true;	
			}
		}
	}
	


	bool checkHeighSim(float heightSim){
		Debug.Log(" [BSGG] checkHeighSim " +heightSim + " BOTTOM: "+bottomHeightSim +" UPPER: "+ upperHeightSim);
		// Both bounds are inclusive, so a Sim exactly at either edge still falls.
		if(heightSim >= bottomHeightSim && heightSim <= upperHeightSim){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Logic when character is on crack.
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerStay(Collider other){
		Debug.Log(" [BSGG] other " +other.tag + " this.isOpen "+ isOpen); 
		// This fires every physics step while a collider overlaps. The SIM_FALL check below stops
		// a Sim that is already falling from being set up again.
		if(isOpen==true){
			if(other.tag == "Sim"){
				SimController auxSim = other.transform.GetComponent<SimController>();		
				if(auxSim!= null){
					Debug.Log(" [BSGG] auxsim not null "); 
					if(auxSim.Stats.CurrentState != SimController.State.SIM_FALL){	
						Debug.Log(" [BSGG] auxSim.Stats.CurrentState "+ auxSim.Stats.CurrentState); 
						bool findHeigh;	
						findHeigh = checkHeighSim(auxSim.transform.position.y);
						
						if(findHeigh == true){
							GameObject collider = other.transform.FindChild("bodyColliderShadow").gameObject;
							if(collider != null){
								// Only the sewer kind turns off the Sim's shadow collider.
								switch(TypeCrack){
								case TCrack.SEWER_CRACK:
									collider.SetActive(false);
									break;
										
								}	
							}
								
							// The Sim keeps its own y but takes the crack's x and a z 0.05 below
							// the crack's z.
							float frontZ = (transform.position.z) - 0.05f;
							other.transform.position = new Vector3(transform.position.x,other.transform.position.y,frontZ);
							
							// These values are written before the Sim is switched to SIM_FALL at
							// the end.
							auxSim.SetupSimFall.DistanceFall = distanceFall;
							auxSim.SetupSimFall.CurrentFloor = auxSim.Stats.Number_Floor;
							auxSim.SetupSimFall.IsOutsideBunker = false;
							
							// An attacking Sim that falls lets go of the victim it was infecting.
							// The victim stops infecting, loses its bar and reacts according to
							// its skin.
							if(auxSim.Stats.CurrentState == SimController.State.Z_ATTACK){
								if(auxSim.Stats.SimChase!=null){
                                    if (auxSim.Stats.SimChase.Stats.CurrentState == SimController.State.INFECT_ZOMBIE) { 
											auxSim.Stats.SimChase.Stats.IsInfecting = false;
											auxSim.Stats.SimChase.DestroyInfectedBar();
										// Example: the falling Sim is at x = 3 and the victim at x
										// = 7, so the victim's warn direction is RIGHT.
										if(auxSim.transform.position.x <= auxSim.Stats.SimChase.transform.position.x){
												auxSim.Stats.SimChase.SetupAlertSim.DirectionWarn = SimController.DirectionType.RIGHT;
										}else{
											auxSim.Stats.SimChase.SetupAlertSim.DirectionWarn = SimController.DirectionType.LEFT;
										}
										// A skin not listed here leaves the victim in its current
										// state.
										switch(auxSim.Stats.SimChase.Stats.TSkin){
											case SimController.Skin.BUSINESS_SKIN:
											case SimController.Skin.GEEK_SKIN:
											case SimController.Skin.MUSIC_SKIN:
											case SimController.Skin.MOBILE_SKIN:
												auxSim.Stats.SimChase.ChangeState(SimController.State.C_WARN);
												break;
											case SimController.Skin.POLY_SKIN:
												auxSim.Stats.SimChase.ChangeState(SimController.State.C_ALERT);
												break;
											case SimController.Skin.NONE_SKIN:
												auxSim.Stats.SimChase.ChangeState(SimController.State.C_IDLE);
												break;
																					
										}
										// The victim's hunted link is cleared only if it points at
										// this falling Sim, matched by IDSim.
										if(auxSim.Stats.SimChase.Stats.SimHunted!=null){					
											if(auxSim.Stats.SimChase.Stats.SimHunted.Stats.IDSim == auxSim.Stats.IDSim){
												auxSim.Stats.SimChase.Stats.SimHunted = null;
											}
										}
											auxSim.Stats.SimChase = null;	
									}
								}
							}
							auxSim.ChangeState(SimController.State.SIM_FALL);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// This sets a pose without starting the timer, so isOpen and the icon are left unchanged.
	/// </summary>
	public void changeAnim(string nameAnim){
		if (sklAnimCrack != null) {
			sklAnimCrack.animationName = nameAnim;	
		}	
	}
	
	/// <summary>
	/// If no skeleton was found, isAnimating stays false and Update never opens the crack.
	/// </summary>
	public void playAnim(){
		
		if (sklAnimCrack != null) {
			sklAnimCrack.animationName = nameAnim;
			isAnimating = true;
		}
	}
	
	/// <summary>
	/// Jumps straight to the open look: the sewer takes the "open2" pose and the trapdoor, crack
	/// and air kinds swap elements. The icon is hidden and the crack becomes passable at once, with
	/// no timer.
	/// </summary>
	public void instantOpen(){
		switch(TypeCrack){
			case Crack.TCrack.SEWER_CRACK:
				changeAnim("open2");
				break;
			case Crack.TCrack.TRAPDOOR_CRACK:
				swapElements();
				break;
			case Crack.TCrack.CRACK_CRACK:
				swapElements();
				break;
			case Crack.TCrack.AIR_CRACK:
				swapElements();
				break;
			
			
		}
		hideIcon();
		isOpen = true;	
		
	}

	/// <summary>
	/// Only the sewer, trapdoor, crack and air kinds react. The sewer plays its Spine animation,
	/// and the other three swap elements through explodeCrack. Each of these paths sets
	/// isAnimating, and Update then sets isOpen.
	/// </summary>
	public void Open(){
		switch(TypeCrack){
			case Crack.TCrack.SEWER_CRACK:
				playAnim();
				enableIcon(true);
			GameManager.Instance.Sound_Manager.PlaySoundEffect(OpenCrackSound);
				break;
			case Crack.TCrack.TRAPDOOR_CRACK:
				explodeCrack();
				enableIcon(true);
			GameManager.Instance.Sound_Manager.PlaySoundEffect(OpenCrackSound);
				break;
			case Crack.TCrack.CRACK_CRACK:
				explodeCrack();
			GameManager.Instance.Sound_Manager.PlaySoundEffect(ExplodeCrackSound);
				break;
			case Crack.TCrack.AIR_CRACK:
				explodeCrack();
			GameManager.Instance.Sound_Manager.PlaySoundEffect(ExplodeCrackSound);
				break;
				
		}
	}

	/// <summary>
	/// Particles spawn 20 units below the crack and 0.2 nearer in z, and are removed 0.5 seconds
	/// later. Setting isAnimating lets Update open the crack after timeOpen, which is 0.2 seconds
	/// for these kinds.
	/// </summary>
	private void explodeCrack(){
		if(enableParticles == true){
			if(PrefabExplodeParticles!=null){	
    			Vector3 auxPos = new Vector3(transform.position.x,transform.position.y-20,transform.position.z-0.2f);
    			instExplodeP = Instantiate(PrefabExplodeParticles,auxPos,Quaternion.identity) as GameObject;
    			Invoke("destroyExplodeParticle",0.5f);
			}
		}
		swapElements();
		isAnimating = true;	
	}
	
	/// <summary>
	/// Hides every object in ListVisibleElements and shows every object in ListInvisibleElements. A
	/// null array is skipped.
	/// </summary>
	private void swapElements(){
		if(ListVisibleElements!= null){
			foreach(GameObject go in ListVisibleElements){
				go.SetActive(false);
			}
		}
		
		if(ListInvisibleElements != null){
			foreach(GameObject go in ListInvisibleElements){
				go.SetActive(true);
			}	
		}
	}
	
	/// <summary>
	/// Invoked by name from explodeCrack.
	/// </summary>
	private void destroyExplodeParticle(){
		if(instExplodeP != null){
			Destroy(instExplodeP);	
		}
	}
	
	/// <summary>
	/// Ons the item click.
	/// </summary>
	public void OnItemClick(){
		// Clicks are ignored on non-interactive kinds and on cracks that are already open.
		if(isInteractive==true){
			if(isOpen==false){
				Open();
			}		
		}
	}
	
	/// <summary>
	/// Hides the icon.
	/// </summary>
	private void hideIcon(){
		if(isInteractive == true){
			if(interactiveIcon!=null){
				interactiveIcon.SetActive(false);	
			}
		}
	}
	
	/// <summary>
	/// Enables the icon.
	/// </summary>
	/// <param name="activeIcon">If set to <c>true</c> active icon.</param>
	private void enableIcon(bool activeIcon){
		// This changes only the icon's Spine animation and keeps it visible. hideIcon is what
		// deactivates the icon object.
		if(isInteractive == true){
			if(interactiveIcon!= null){
				if(activeIcon == true){
					sklAnimIcon.animationName = "activate";
				}else{
					sklAnimIcon.animationName = "deactivate";	
				}
			}
		}
	}

}
